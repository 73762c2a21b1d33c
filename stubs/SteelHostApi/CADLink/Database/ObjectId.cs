// Stand-in for the steel host's managed API: the id of a model object.
namespace Autodesk.AdvanceSteel.CADLink.Database
{
    public class ObjectId
    {
        private readonly long m_Id;

        public ObjectId(long id)
        {
            m_Id = id;
        }

        public ObjectId(System.IntPtr oldId) : this(oldId.ToInt64())
        {
        }

        public System.IntPtr AsOldId() => (System.IntPtr)m_Id;

        public static ObjectId kNull => new ObjectId(0);

        public bool IsNull() => m_Id == 0;

        /// <summary>The object's handle in the drawing, as hexadecimal text.</summary>
        public string Handle => m_Id.ToString("X");

        public override bool Equals(object obj) => obj is ObjectId other && other.m_Id == m_Id;

        public override int GetHashCode() => m_Id.GetHashCode();
    }
}
