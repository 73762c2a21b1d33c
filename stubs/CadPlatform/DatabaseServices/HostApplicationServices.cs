// Stand-in for the CAD platform's data-model API: the host's working database (the active drawing's, or a database of its own when none is open).
namespace Autodesk.AutoCAD.DatabaseServices
{
    public static class HostApplicationServices
    {
        private static Database s_default;

        public static Database WorkingDatabase
        {
            get
            {
                var doc = ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                if (doc != null) return doc.Database;
                return s_default ?? (s_default = new Database(true, true));
            }
        }
    }
}
