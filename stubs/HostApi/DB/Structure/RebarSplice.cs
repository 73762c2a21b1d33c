// Stand-in for the CAD host's data-model API: RebarSplice, how one end of a rebar set is spliced to another set.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarSplice : APIObject
    {
        private RebarSplice()
        {
        }

        internal ElementId ConnectedRebarId { get; private set; }

        public bool SpliceDirParallelToDistribPath { get; private set; }

        public ElementId SpliceTypeId { get; set; }

        public RebarSplicePosition SplicePosition { get; set; }

        /// <summary>The splice plane; the stand-in's splices are made from their information only and carry none.</summary>
        public RebarSpliceGeometry GetRebarSpliceGeometry() => null;

        public static RebarSplice CreateSpliceInfo(ElementId connectedRebarId, bool spliceDirParallelToDistribPath, ElementId spliceTypeId, RebarSplicePosition splicePosition) =>
            new RebarSplice
            {
                ConnectedRebarId = connectedRebarId,
                SpliceDirParallelToDistribPath = spliceDirParallelToDistribPath,
                SpliceTypeId = spliceTypeId,
                SplicePosition = splicePosition
            };
    }
}
