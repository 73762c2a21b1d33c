// Stand-in for the steel host's CAD-link database: the object an append, erase or modify event is about.
namespace Autodesk.AdvanceSteel.CADLink.Database
{
    public class DatabaseEventArgs : System.EventArgs
    {
        public DatabaseEventArgs(Database db, CADAccess.FilerObject obj)
        {
            Db = db;
            Obj = obj;
        }

        public Database Db { get; }

        public CADAccess.FilerObject Obj { get; }
    }
}
