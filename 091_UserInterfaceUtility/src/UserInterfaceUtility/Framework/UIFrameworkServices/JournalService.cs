using Autodesk.Revit.UI;

namespace UserInterfaceUtility.Framework.UIFrameworkServices
{
    /// <summary>
    /// Writes add-in comments to the host session's journal.
    /// </summary>
    public static class JournalService
    {
        /// <summary>
        /// Without a UI session nothing is written.
        /// </summary>
        public static void outputComment(string comment)
        {
            UIApplication.Instance?.Application?.WriteJournalComment(comment, true);
        }

        /// <summary>
        /// True while the host replays a journal file, when links must not open outside windows.
        /// The host here replays no journal files.
        /// </summary>
        public static bool filePlaying()
        {
            return false;
        }
    }
}
