// Stand-in for the CAD platform's data-model API: an object of a drawing database.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class DBObject : System.IDisposable
    {
        public DBObject()
        {
            ObjectId = new ObjectId(this);
        }

        public ObjectId ObjectId { get; }

        public ObjectId Id => ObjectId;

        public Database Database { get; internal set; }

        public void Close()
        {
        }

        public void UpgradeOpen()
        {
        }

        public void Dispose()
        {
        }
    }
}
