// Stand-in for the steel host's CAD access API: the base of the host's model objects (id, type, name inside its structure, read-only state) and the object-type enumeration.
namespace Autodesk.AdvanceSteel.CADAccess
{
    public class FilerObject
    {
        private static long s_NextId;
        private readonly long m_Id = System.Threading.Interlocked.Increment(ref s_NextId);

        public enum eObjectType
        {
            AstBeam,
            AstPlate,
            IDT_Bolt,
            ASTR_Camera,
            IDT_Studs,
            AstFoldedPlate,
            AstGrating,
            AstSlab,
            AstSpecialPart,
            AstWall,
            IDT_Weld,
            IDT_Connector,
            kStructureObject,
            kLevelObject,
            kModelViewObject,
            kWorkingPlane,
            kObjectsGroup,
            kObjectsQuery,
            kUnknown
        }

        /// <summary>The object's name inside its building structure.</summary>
        public string ItemName { get; set; }

        /// <summary>Set when the object belongs to a shared database and is not checked out.</summary>
        public bool ReadOnly { get; set; }

        public virtual eObjectType Type() => eObjectType.kUnknown;

        public ObjectId GetObjectId() => new ObjectId(m_Id);

        public bool IsReadOnlyInWorkingDb() => ReadOnly;
    }
}
