// Stand-in for the CAD platform's data-model API: the host's working database (the active drawing's, or a database of its own when none is open).
namespace Autodesk.AutoCAD.DatabaseServices
{
    public static class HostApplicationServices
    {
        private static Database s_default;
        private static Database s_working;

        /// <summary>The database set as the working one, else the active drawing's, else one of its own.</summary>
        public static Database WorkingDatabase
        {
            get
            {
                if (s_working != null) return s_working;
                var doc = ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                if (doc != null) return doc.Database;
                return s_default ?? (s_default = new Database(true, true));
            }
            set => s_working = value;
        }
    }
}
