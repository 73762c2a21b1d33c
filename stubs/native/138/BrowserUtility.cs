// Stand-in for the host's native core (compiled into part 138): BrowserUtility's journal state; the host stand-in never replays a journal.
namespace Autodesk.Revit.UI
{
    public static class BrowserUtility
    {
        public static bool IsJournalReplaying() => false;
    }
}
