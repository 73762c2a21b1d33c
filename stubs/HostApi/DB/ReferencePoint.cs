// Stand-in for the CAD host's data-model API: ReferencePoint, a point element (analytical nodes are reference points).
namespace Autodesk.Revit.DB
{
    public class ReferencePoint : Element
    {
        public XYZ Position { get; set; } = XYZ.Zero;
    }
}
