// Stand-in for the CAD platform's data-model API: the id of a database object (here it refers to the object itself).
namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct ObjectId
    {
        private static long s_next;
        private readonly long m_handle;

        internal ObjectId(DBObject obj)
        {
            Object = obj;
            m_handle = System.Threading.Interlocked.Increment(ref s_next);
        }

        /// <summary>An id rebuilt from an old (integer) id refers to no object here.</summary>
        public ObjectId(long oldId)
        {
            Object = null;
            m_handle = oldId;
        }

        public static ObjectId Null => default(ObjectId);

        internal DBObject Object { get; }

        public bool IsValid => Object != null;

        /// <summary>The database the object belongs to.</summary>
        public Database Database => Object?.Database;

        public bool IsNull => Object == null && m_handle == 0;

        public long OldIdPtr => m_handle;

        public long OldId => m_handle;

        public DBObject GetObject(OpenMode mode) => Object;

        public DBObject Open(OpenMode mode) => Object;

        public static bool operator ==(ObjectId a, ObjectId b) => a.m_handle == b.m_handle;

        public static bool operator !=(ObjectId a, ObjectId b) => a.m_handle != b.m_handle;

        public override bool Equals(object obj) => obj is ObjectId id && id.m_handle == m_handle;

        public override int GetHashCode() => m_handle.GetHashCode();
    }
}
