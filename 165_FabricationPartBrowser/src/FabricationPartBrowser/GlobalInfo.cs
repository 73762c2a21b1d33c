using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FabricationPartBrowser
{
    /// <summary>
    /// The browser's session state: the UI application it was started with, its active document, and whether the
    /// host is playing a journal back (the browser's controls journal what the user does only when it is not).
    /// </summary>
    public static class GlobalInfo
    {
        public static UIApplication UIApp { get; set; }

        public static Document CurrentDoc
        {
            get { return UIApp?.ActiveUIDocument?.Document; }
        }

        public static bool IsPlayingback { get; set; }

        /// <summary>How many journaled browser events have been played back.</summary>
        public static int PlayedEvents { get; private set; }

        public static void UpdateJournalPlayback()
        {
            PlayedEvents++;
        }

        public static bool IsValidJournalingMode()
        {
            return !IsPlayingback;
        }
    }
}
