// Stand-in for the steel host's managed API: the open drawings (one here).
namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public static class DocumentManager
    {
        private static Document s_Current = new Document();

        public static Document GetCurrentDocument() => s_Current;

        public static void SetCurrentDocument(ASDocument document) => s_Current = document as Document ?? s_Current;

        public static void LockCurrentDocument()
        {
        }

        public static void UnlockCurrentDocument()
        {
        }

        /// <summary>The current document's working database.</summary>
        public static CADLink.Database.Database GetCurrentDatabase() => s_Current.CurrentCADDatabase;

        /// <summary>Closes a side database: it leaves the current document's open databases.</summary>
        public static void DestroyDatabase(CADLink.Database.Database database) => s_Current.Databases.RemoveAll(d => d.CADDatabase == database);
    }
}
