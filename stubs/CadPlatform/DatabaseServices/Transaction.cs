// Stand-in for the CAD platform's data-model API: a transaction; objects are read and changed in place.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Transaction : System.IDisposable
    {
        private readonly Database m_database;

        internal Transaction(Database database)
        {
            m_database = database;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode) => id.Object;

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => id.Object;

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            obj.Database = m_database;
        }

        public void Commit()
        {
        }

        public void Abort()
        {
        }

        public void Dispose()
        {
        }
    }
}
