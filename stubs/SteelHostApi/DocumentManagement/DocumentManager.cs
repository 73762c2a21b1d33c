// Stand-in for the steel host's managed API: the open drawings (one here).
namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public static class DocumentManager
    {
        private static ASDocument s_Current = new ASDocument();

        public static ASDocument GetCurrentDocument() => s_Current;

        public static void SetCurrentDocument(ASDocument document) => s_Current = document ?? s_Current;

        public static void LockCurrentDocument()
        {
        }

        public static void UnlockCurrentDocument()
        {
        }
    }
}
