// Stand-in for the host's native core (compiled into part 138): BrowserUtility's journal state; the host stand-in never replays a journal.
namespace Autodesk.Revit.UI
{
    public static class BrowserUtility
    {
        public static bool IsJournalReplaying() => false;

        // The host stand-in has no sketch or edit modes and runs no command while an add-in asks.
        public static bool IsInSketchMode(Autodesk.Revit.DB.Document document) => false;
        public static bool IsInEditMode(Autodesk.Revit.DB.Document document) => false;
        public static bool IsInGroupEditMode(Autodesk.Revit.DB.Document document) => false;
        public static bool IsInAssemblyEditMode(Autodesk.Revit.DB.Document document) => false;
        public static bool IsInStairsEditMode(Autodesk.Revit.DB.Document document) => false;
        public static bool AnyActiveCommandRunning() => false;
    }
}
