// Stand-in for the CAD host's data-model API: ExternalResourceBrowserData, what a server shows in the host's resource browser.
namespace Autodesk.Revit.DB
{
    public class ExternalResourceBrowserData : APIObject
    {
    }
}
