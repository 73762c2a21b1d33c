// Stand-in for the steel host's CAD-link database: an object copied or pasted into a database (the old and the new object).
namespace Autodesk.AdvanceSteel.CADLink.Database
{
    public class ObjectsTransferredEventArgs : System.EventArgs
    {
        public ObjectsTransferredEventArgs(Database db, CADAccess.FilerObject objOld, CADAccess.FilerObject objNew)
        {
            Db = db;
            ObjOld = objOld;
            ObjNew = objNew;
        }

        public Database Db { get; }

        public CADAccess.FilerObject ObjOld { get; }

        public CADAccess.FilerObject ObjNew { get; }
    }
}
