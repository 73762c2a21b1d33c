// Stand-in for the CAD host's data-model API: Space, a region of an MEP model.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : SpatialElement
    {
    }
}
