using Autodesk.Revit.ApplicationServices;

namespace Autodesk.LCASUIClient.Interop.Helpers
{
    /// <summary>
    /// Debug switches read from the host's settings (section "Debug").
    /// </summary>
    public static class DebugModeHelper
    {
        /// <summary>Whether the page is tested from its local copy ("WebUILCASTest=1").</summary>
        public static bool IsWebUILCASTest() => Application.ReadRevitIniString("Debug", "WebUILCASTest") == "1";
    }
}
