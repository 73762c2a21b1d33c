// Stand-in for the CAD host's data-model API: DesktopConnectorVerboseOptions (verbose mode off).
namespace Autodesk.Revit.DB
{
    public class DesktopConnectorVerboseOptions
    {
        public bool DesktopConnectorVerboseMode { get; set; }

        public static DesktopConnectorVerboseOptions GetDesktopConnectorVerboseOptions() => new DesktopConnectorVerboseOptions();
    }
}
