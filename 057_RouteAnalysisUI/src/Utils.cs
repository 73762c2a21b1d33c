using Autodesk.Revit.UI;

namespace RouteAnalysisUI
{
    internal static class Utils
    {
        /// <summary>
        /// Shows a message under the add-in's own title, without the host's title prefix.
        /// </summary>
        public static void TaskDialogShow(string title, string message)
        {
            TaskDialog dialog = new TaskDialog(title);
            dialog.TitleAutoPrefix = false;
            dialog.MainInstruction = message;
            dialog.Show();
        }
    }
}
