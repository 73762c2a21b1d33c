// Stand-in for the CAD host's data-model API: SpaceTag.
namespace Autodesk.Revit.DB.Mechanical
{
    public class SpaceTag : SpatialElementTag
    {
        public Space Space => Tagged<Space>();
    }
}
