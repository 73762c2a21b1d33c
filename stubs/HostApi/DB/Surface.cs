// Stand-in for the CAD host's data-model API: Surface, the base of the analytic surfaces.
namespace Autodesk.Revit.DB
{
    public abstract class Surface : APIObject
    {
    }
}
