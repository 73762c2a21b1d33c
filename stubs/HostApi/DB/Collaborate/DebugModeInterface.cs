// Stand-in for the CAD host's data-model API: DebugModeInterface, the collaboration debug modes (set with Application.DebugModes).
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB.Collaborate
{
    public static class DebugModeInterface
    {
        /// <summary>Whether cloud endpoints come from a local config.json instead of the configuration service.</summary>
        public static bool readEndpointConfigFromFile() => Application.IsDebugModeSet("ReadEndpointConfigFromFile");
    }
}
