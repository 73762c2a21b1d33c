// Stand-in for the CAD host's data-model API: RebarCoverType, a cover distance hosts give their faces.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarCoverType : ElementType
    {
        public double CoverDistance { get; set; }
    }
}
