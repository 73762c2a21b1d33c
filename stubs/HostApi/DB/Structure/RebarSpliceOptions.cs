// Stand-in for the CAD host's data-model API: RebarSpliceOptions, the type and position of splices to make.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarSpliceOptions : APIObject
    {
        public RebarSpliceOptions(Document document, ElementId spliceTypeId, RebarSplicePosition splicePosition)
        {
            SpliceTypeId = spliceTypeId;
            SplicePosition = splicePosition;
        }

        public ElementId SpliceTypeId { get; }

        public RebarSplicePosition SplicePosition { get; }
    }
}
