// Stand-in for the CAD host's data-model API: IGeometryObject, the interface of geometry objects (named by callers, no members called).
namespace Autodesk.Revit.DB
{
    public interface IGeometryObject
    {
    }
}
