// Stand-in for the CAD host's data-model API: AnalyticalAutomationService, where the add-in registers the callback the host's automation commands call.
namespace Autodesk.Revit.DB.Structure
{
    public static class AnalyticalAutomationService
    {
        private static IAnalyticalAutomationCallback s_callback;

        /// <summary>A later registration replaces an earlier one; null removes it.</summary>
        public static void RegisterCallback(IAnalyticalAutomationCallback callback) => s_callback = callback;

        /// <summary>The registered callback, or null: the host's automation commands are then unavailable.</summary>
        public static IAnalyticalAutomationCallback GetCallback() => s_callback;
    }
}
