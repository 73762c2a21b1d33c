// Stand-in for the steel host's CAD access API: the base of the host's model objects (id, type, name inside its structure, read-only state), the object-type enumeration, and the in-memory model objects are written to.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.CADAccess
{
    public class FilerObject : System.IDisposable
    {
        private static long s_NextId;
        private readonly long m_Id = System.Threading.Interlocked.Increment(ref s_NextId);
        internal static readonly Dictionary<long, FilerObject> s_Objects = new Dictionary<long, FilerObject>();

        public FilerObject()
        {
            lock (s_Objects) s_Objects[m_Id] = this;
        }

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
            kUnknown,
            kBeam,
            kStraightBeam,
            kBentBeam,
            kPolyBeam,
            kPlate,
            kFoldedPlate,
            kSpecialPart,
            kBoltPattern,
            kAnchorPattern,
            kWeld,
            kFeature,
            kUserDefinedPoint,
            kJoint,
            kSolid,
            kWeldPattern,
            kConnection,
            kPlSlabWall,
            kGrid,
            kIsolatedFooting,
            kCompoundBeam,
            kFolded_Plate,
            kSubelement,
            kMainAssembly,
            kModelGroup,
            kWeldFilletSegment,
            kScrewBoltPattern,
            kHullElement,
            kGridGeneric,
            kDbBeam,
            kConnector,
            kAssembly,
            kUnknownRX,
            kBeamShortening,
            kBeamMultiContourNotch,
            kConnectionHoleFeature,
            kEntity,
            kDetailable,
            kDictionary,
            kDimStyleTreatable,
            kDimStyleTreatable3,
            kFilterPrintObject,
            kItemDefinition,
            kLimitedEntity,
            kOrientedLimitedEntity,
            kOrientedVirtualEntityCR,
            kRelRepositoryAble,
            kRelTemplateChild,
            kStoreRelExtNoRefCount,
            kSubALEntCR,
            kSubALEntity,
            kSubAVEntCR,
            kSubAVEntity,
            kSubStoreOwningEntity,
            kUnoriented,
            kUserDefinedConnectionObj,
            kUserRel,
            kUserRel1,
            kUserRel3,
            kVarOverrideable,
            kVarOverrideableCR,
            kXrefable,
            kAutoConstructionObject,
            kWindcePlateExtCtObj,
            kBeamObj = kBeam
        }

        public enum NoteUsedForNumbering
        {
            Not_Used,
            Show_On_All_Items
        }

        public enum eFilletTypes
        {
            kNone,
            kConvexArc,
            kConcaveArc,
            kStraight,
            kChord,
            kAsymmetric
        }

        /// <summary>The object's name inside its building structure.</summary>
        public string ItemName { get; set; }

        /// <summary>Set when the object belongs to a shared database and is not checked out.</summary>
        public bool ReadOnly { get; set; }

        public bool IsInDb { get; private set; }

        public virtual eObjectType Type() => eObjectType.kUnknown;

        /// <summary>True for the object's own type and the kinds it belongs to (a straight beam is a beam).</summary>
        public virtual bool IsKindOf(eObjectType type) => type == Type();

        public ObjectId GetObjectId() => new ObjectId(m_Id);

        /// <summary>The object's handle in the drawing, as hexadecimal text.</summary>
        public string Handle => GetObjectId().Handle;

        /// <summary>The object's handle in the drawing.</summary>
        public long ASId => m_Id;

        /// <summary>A stable unique id made from the object's handle.</summary>
        public System.Guid GetUniqueId() => m_uniqueId ?? new System.Guid((int)(m_Id >> 32), (short)0x5354, (short)0x4545, System.BitConverter.GetBytes(m_Id));

        public bool IsReadOnlyInWorkingDb() => ReadOnly;

        public ObjectId WriteToDb()
        {
            if (IsInDb) return GetObjectId();
            IsInDb = true;
            DocumentManagement.DocumentManager.GetCurrentDocument().CurrentCADDatabase.Objects.Add(this);
            DocumentManagement.DocumentManager.GetCurrentDocument().CurrentDatabase?.RaiseAppended(this);
            return GetObjectId();
        }

        /// <summary>Takes the object out of the model.</summary>
        public void DelFromDb()
        {
            IsInDb = false;
            DocumentManagement.DocumentManager.GetCurrentDocument().CurrentDatabase?.RaiseErased(this);
        }

        public static FilerObject GetFilerObject(ObjectId id) => Find(id.AsOldId());

        /// <summary>Closes the opened object (it stays in the model).</summary>
        public void Dispose()
        {
        }

        internal static FilerObject Find(long id)
        {
            lock (s_Objects) return s_Objects.TryGetValue(id, out FilerObject o) ? o : null;
        }

        /// <summary>The object with the handle (hexadecimal text), or null.</summary>
        public static FilerObject GetFilerObjectByHandle(string handle)
        {
            lock (s_Objects) return s_Objects.Values.FirstOrDefault(o => string.Equals(o.Handle, handle, System.StringComparison.OrdinalIgnoreCase));
        }

        private System.Guid? m_uniqueId;

        /// <summary>Gives the object the unique id it is known by outside the drawing (a linked element's).</summary>
        public void SetUniqueId(System.Guid uid) => m_uniqueId = uid;

        /// <summary>True when erasing the object leaves its environment (drivers, features) as it is.</summary>
        public bool SkipEraseEnvironment { get; set; }

        /// <summary>True once the object was marked changed since it was last regenerated.</summary>
        public bool IsMarkedChanged { get; private set; }

        public void markChanged(bool reserved)
        {
            IsMarkedChanged = true;
            DocumentManagement.DocumentManager.GetCurrentDocument().CurrentDatabase?.RaiseModified(this);
        }

        /// <summary>Drops the object's cached bodies, so they are built again.</summary>
        public void ResetBodyCache() => IsMarkedChanged = true;
    }
}
