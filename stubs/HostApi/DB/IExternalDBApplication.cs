// Stand-in for the CAD host's data-model API: IExternalDBApplication, an add-in started without the user interface.
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public interface IExternalDBApplication
    {
        ExternalDBApplicationResult OnStartup(ControlledApplication application);

        ExternalDBApplicationResult OnShutdown(ControlledApplication application);
    }
}
