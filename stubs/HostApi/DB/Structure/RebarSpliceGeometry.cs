// Stand-in for the CAD host's data-model API: RebarSpliceGeometry, the plane a splice lies in.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarSpliceGeometry : APIObject
    {
        public RebarSpliceGeometry(XYZ spliceOrigin, XYZ spliceNormal)
        {
            SpliceOrigin = spliceOrigin;
            SpliceNormal = spliceNormal;
        }

        public bool IsValidObject => true;

        public XYZ SpliceOrigin { get; }

        public XYZ SpliceNormal { get; }
    }
}
