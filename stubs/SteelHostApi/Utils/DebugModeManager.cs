// Stand-in for the steel host's utilities: the debug modes the steel engine asks about, answered by the host's checker.
namespace Autodesk.AdvanceSteel.Utils
{
    public static class DebugModeManager
    {
        private static IDebugModeChecker s_checker;

        public static void setExternalDebugModeChecker(IDebugModeChecker checker) => s_checker = checker;

        public static bool IsDebugModeEnabled(string name) => s_checker?.IsDebugModeEnabled(name) ?? false;
    }
}
