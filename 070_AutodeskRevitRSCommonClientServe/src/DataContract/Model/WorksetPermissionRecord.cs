/*
 * Ties a permission record to a workset, a last data-modification episode and a deleted flag. The
 * constructors clone the workset id and build a new PermissionRecord, and they store the episode
 * id as given. The binary form writes the permission record, the workset id and the episode id in
 * that order, and deserialize reads them back into the existing member objects; the deleted flag
 * is not part of it. Ordering uses only the permission record, while equality also compares the
 * workset, the episode and the flag.
 */
using System; 
using System.Runtime.Serialization;
using System.IO;

using Autodesk.Revit.RS.Common.ClientServer.DataContract;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
	public class WorksetPermissionRecord : IComparable<WorksetPermissionRecord>,
                                        ICloneable,
                                        ISerializableData,
                                        IValidationCheck
	{
		private PermissionRecord mPermRcd;
		private WorksetId mWorksetId;
		private EpisodeId mLastDataModificationDate;
		/// <summary>
		/// Kept in memory and compared by Equals, but not written by serialize.
		/// </summary>
		private Boolean mIsDeleted;

		public WorksetPermissionRecord(
				PermissionId permElemId,
				PermissionInfo permInfo,
				WorksetId worksetId,
				EpisodeId lastDataModificationDate,
				Boolean isDeleted)
		{
			mPermRcd = new PermissionRecord(permElemId, permInfo);
			// Cloned so the record does not share the caller's WorksetId object; a null worksetId
			// throws here.
			mWorksetId = worksetId.Clone() as WorksetId;
			mLastDataModificationDate = lastDataModificationDate;
			mIsDeleted = isDeleted;
		}
		
        public WorksetPermissionRecord(WorksetPermissionRecord permRd)
		{
            mPermRcd = new PermissionRecord(permRd.mPermRcd);
            mWorksetId = permRd.WorksetId.Clone() as WorksetId;
            mLastDataModificationDate = permRd.mLastDataModificationDate;
            mIsDeleted = permRd.IsDeleted;
		}

		public WorksetPermissionRecord()
		{
            // Starts with workset-typed default parts and an invalid workset id, which gives
            // deserialize objects to read into.
            mPermRcd = new PermissionRecord(new WorksetPermissionId(),new WorksetPermissionInfo());
            mWorksetId = new WorksetId();
            mLastDataModificationDate = EpisodeId.Invalid;
            mIsDeleted=false;
        }

        public WorksetPermissionId WorksetPermissionId
        { get { return this.mPermRcd.PermElementId as WorksetPermissionId; } }

		public WorksetId WorksetId
		{ get { return mWorksetId; } }

		public EpisodeId LastDataModificationDate
		{ get { return mLastDataModificationDate; } }

        public Boolean IsDeleted
        { get { return mIsDeleted; } set { mIsDeleted = value; } }

        public PermissionRecord PermissionRecord
        { get { return mPermRcd; } }

		public Boolean isValid()
		{
			// Validity needs a non-negative workset id and a valid permission record, so a default
			// record fails on the workset id.
			return mWorksetId.isValid()
					&& mPermRcd.isValid();
		}

		public override string ToString()
		{
			return String.Format("WorksetPermissionRecord({0},{1},{2})",
								mPermRcd.ToString(),
								mWorksetId.ToString(),
								mLastDataModificationDate.asInteger());
		}
		
        public virtual void serialize(BinaryWriter writer)
		{
			// This order must match deserialize: permission record, then workset id, then episode
			// id.
			mPermRcd.serialize(writer);
			mWorksetId.serialize(writer);
			mLastDataModificationDate.serialize(writer);
			// mIsDeleted is meaningless, so do not serialize it
		}
		public virtual void deserialize(BinaryReader reader)
		{
			// Reads into the existing member objects, so those objects must already exist when
			// this is called.
			mPermRcd.deserialize(reader);
			mWorksetId.deserialize(reader);
			mLastDataModificationDate.deserialize(reader);
			// mIsDeleted is meaningless, so do not deserialize it
		}
		public int CompareTo(WorksetPermissionRecord other)
		{
			if (other == null)
			{
				return 1;
			}
			// The workset, episode and deleted flag are ignored here, so two records that compare
			// as 0 can still be unequal.
			return mPermRcd.CompareTo(other.mPermRcd);
		}
		public override Boolean Equals(Object obj)
		{
			WorksetPermissionRecord Z = obj as WorksetPermissionRecord;
			return (Z == null) ?
                false :
                mPermRcd.Equals(Z.mPermRcd)
                && mWorksetId.Equals(Z.mWorksetId)
                && mIsDeleted.Equals(Z.mIsDeleted)
                && mLastDataModificationDate.Equals(Z.mLastDataModificationDate);
		}

        public override int GetHashCode()
        {
            // Hash on values that Equals compares, so equal records hash alike.
            return mLastDataModificationDate.asInteger().GetHashCode() ^ mIsDeleted.GetHashCode();
        }

		public Object Clone()
		{
            // The copy constructor clones the workset id and builds a new PermissionRecord from
            // the other record's.
            return new WorksetPermissionRecord(this);
		}
	}
}
