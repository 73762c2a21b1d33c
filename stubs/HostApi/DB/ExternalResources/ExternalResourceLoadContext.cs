// Stand-in for the CAD host's data-model API: ExternalResourceLoadContext, why and when a resource is loaded.
namespace Autodesk.Revit.DB
{
    public class ExternalResourceLoadContext : APIObject
    {
    }
}
