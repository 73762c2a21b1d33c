// Stand-in for the CAD host's data-model API: Area, a region of an area plan.
namespace Autodesk.Revit.DB
{
    public class Area : SpatialElement
    {
    }
}
