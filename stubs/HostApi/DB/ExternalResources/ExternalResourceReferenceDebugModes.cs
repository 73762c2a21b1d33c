// Stand-in for the CAD host's data-model API: ExternalResourceReferenceDebugModes, the host's debug switches for external resources (all off).
namespace Autodesk.Revit.DB
{
    public static class ExternalResourceReferenceDebugModes
    {
        public static bool AllowValvaVelLogger() => false;
        public static bool UseVersionFromDesktopConnector() => false;
        public static bool ForceNoPermanentIdForDesktopConnector() => false;
        public static bool ThrowRevitNeedsUpdateException() => false;
        public static bool ThrowValvaVelNeedsUpdateException() => false;

        public static void DumpMessage(string message, bool toJournal, bool toLog, bool toDebugOutput, bool toConsole) =>
            System.Diagnostics.Trace.Write(message);
    }
}
