/*
 * Wraps a PermissionRecord together with the workset permission id and the creation episode of an
 * element, and delegates validity, serialization and ordering to those parts. The constructors
 * build a new PermissionRecord and clone the workset id, so the new instance does not hold the
 * argument's record or workset id objects. Ordering and hashing depend on the permission record
 * alone, while equality also requires a matching workset id and creation episode.
 */
using System;
using System.IO;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// This class represents a record of element permissions.
    /// </summary>
    public class ElementPermissionRecord
       : ISerializableData, ICloneable, IValidationCheck
    {
        private PermissionRecord mPermRecord;
        private WorksetPermissionId mWorksetPermissionId;
        private EpisodeId mCreationDate;

        public ElementPermissionRecord( PermissionId permElemId, PermissionInfo permInfo, WorksetPermissionId worksetPermissionId, EpisodeId creationDate )
        {
           // The permission record is built from the id and info, and the workset id is cloned so
           // that later changes to the caller's object do not reach this record.
           mPermRecord = new PermissionRecord( permElemId, permInfo );
           mWorksetPermissionId = worksetPermissionId.Clone() as WorksetPermissionId;
           mCreationDate = creationDate;
        }

        public ElementPermissionRecord(ElementPermissionRecord permRd)
        {
            mPermRecord = new PermissionRecord(permRd.mPermRecord);
            mWorksetPermissionId = permRd.WorksetPermissionId.Clone() as WorksetPermissionId;
            mCreationDate = permRd.mCreationDate;
        }

        public ElementPermissionRecord()
        {
            // A default record holds an empty ElementPermissionId, an ElementPermissionInfoExt
            // placeholder and an invalid creation episode, ready to be filled by deserialize.
            mPermRecord = new PermissionRecord(new ElementPermissionId(), new ElementPermissionInfoExt() );
            mWorksetPermissionId = new WorksetPermissionId();
            mCreationDate = EpisodeId.Invalid;
        }

        public ElementPermissionId ElementPermissionId
        {
            // Returns null when the record's id is not an ElementPermissionId.
            get { return mPermRecord.PermElementId as ElementPermissionId; }
        }

        public WorksetPermissionId WorksetPermissionId
        {
            get { return mWorksetPermissionId; }
        }

        public PermissionRecord PermissionRecord
        {
            get { return mPermRecord; }
        }

        /// <summary>
        /// The last modification time of this element prior to the server's 
        /// usage of the central model. This timestamp is used in detecting 
        /// when the corresponding element in the central model is stale and 
        /// needs to be re-synchronized with a more recent element in a local
        /// ProjectCentralOperationServer.
        /// </summary>
        public EpisodeId CreationDate
        {
            get { return mCreationDate; }
        }

        public bool isValid()
        {
            // The creation episode is not part of validity, so a record whose creation date is
            // EpisodeId.Invalid can still be valid.
            return mWorksetPermissionId.isValid() && mPermRecord.isValid();
        }

        public override string ToString()
        {
            return string.Format ("ElementPermissionRecord({0},{1},{2})", mPermRecord.ToString(), mWorksetPermissionId.ToString(), mCreationDate.asInteger());
        }
        public virtual void serialize(BinaryWriter writer)
        {
            // Fields are written as record, workset id, then creation episode, and deserialize
            // reads them back in this order.
            mPermRecord.serialize( writer );
            mWorksetPermissionId.serialize( writer );
            mCreationDate.serialize(writer);
        }

        public virtual void deserialize(BinaryReader reader)
        {
            mPermRecord.deserialize( reader );
            mWorksetPermissionId.deserialize( reader );
            mCreationDate.deserialize(reader);
        }

        public int CompareTo(ElementPermissionRecord other)
        {
            if (other == null)
            {
                return 1;
            }
            // Only the permission record is compared, so two records that differ just in workset
            // or creation episode sort as equal while Equals reports them unequal.
            return mPermRecord.CompareTo( other.mPermRecord );
        }

        public override bool Equals(Object obj)
        {
            ElementPermissionRecord rhs = obj as ElementPermissionRecord;

            return rhs != null
                && mPermRecord.Equals(rhs.mPermRecord)
                && mWorksetPermissionId.Equals(rhs.mWorksetPermissionId)
                && mCreationDate.Equals(rhs.mCreationDate);
        }

        public override int GetHashCode()
        {
            return mPermRecord.GetHashCode();
        }

        public object Clone()
        {
            return new ElementPermissionRecord( this );
        }

        public bool isDeleted()
        {
           // A record counts as deleted when its permission info carries the deleted-from-central
           // grant episode (EpisodeId.deletedId) rather than a real one.
           return PermissionRecord.PermInfo.GrantDate.Equals( EpisodeId.DeletedFromCentralEpisodeId );
        }
    }
}
