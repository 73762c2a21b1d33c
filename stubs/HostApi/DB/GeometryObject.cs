// Stand-in for the CAD host's data-model API: GeometryObject.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject : APIObject
    {
    }
}
