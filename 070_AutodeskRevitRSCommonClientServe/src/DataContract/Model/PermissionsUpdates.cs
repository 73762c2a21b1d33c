/*
 * Holds one batch of changes to a client's mirror of permissions: updated and deleted element
 * permission records, updated workset permission records, the latest permissions transaction id, a
 * pack of requests with readable element info, and a user table. Some constructors take the
 * element records already split; others take one mixed collection and split it by each record's
 * deleted flag. serialize and deserialize handle these parts in a fixed order, and subclasses
 * append their own fields after calling the base method, so this layout is the prefix of every
 * derived format.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    using global::System;
    using global::System.IO;
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// Response to update request containing an update to local permissions mirror.
    /// </summary>
    [DataContract(Name = "PermissionsUpdates", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class PermissionsUpdates : ISerializableData
    {
        [DataMember(Name = "UpdatedElementPermissionRecords")]
        protected ICollection<PermissionRecord> mUpdatedElementPermissionRecords;

        [DataMember(Name = "DeletedElementPermissionRecords")]
        protected ICollection<PermissionRecord> mDeletedElementPermissionRecords;

        [DataMember(Name = "UpdatedWorksetPermissionRecords")]
        protected ICollection<PermissionRecord> mUpdatedWorksetPermissionRecords;

        /// <summary>
        /// When no id is supplied, the constructors default this to a new transaction id built from
        /// an empty identity and TransactionId.Invalid.
        /// </summary>
        [DataMember(Name = "PermissionsTransactionId")]
        protected PermissionsTransactionId mPermissionsTransactionId;

        [DataMember(Name = "RequestsPack")]
        protected RequestsPack mRequestsPack;

        [DataMember(Name = "UserTable")]
        protected UserTable mUserTable;

        /// <summary>
        /// Each member gets a fresh empty object so deserialize can clear and refill them in place
        /// without null checks.
        /// </summary>
        public PermissionsUpdates()
        {
            mUpdatedElementPermissionRecords = new List<PermissionRecord>();
            mDeletedElementPermissionRecords = new List<PermissionRecord>();
            mUpdatedWorksetPermissionRecords = new List<PermissionRecord>();
            mPermissionsTransactionId = new PermissionsTransactionId();
            mRequestsPack = new RequestsPack();
            mUserTable = new UserTable();
        }

        public PermissionsUpdates(ICollection<PermissionRecord> updatedElementPermissionRecords, ICollection<PermissionRecord> deletedElementPermissionRecords,
            ICollection<PermissionRecord> updatedWorksetPermissionRecords, UserTable userTable, RequestsPack requestsPack,
            PermissionsTransactionId latestPermTransactionId)
        {
            // The collections are kept by reference, not copied, so the caller and this object
            // share them, and deserialize later clears these same collections.
            mUpdatedElementPermissionRecords = updatedElementPermissionRecords;
            mDeletedElementPermissionRecords = deletedElementPermissionRecords;
            mUpdatedWorksetPermissionRecords = updatedWorksetPermissionRecords;
            mPermissionsTransactionId = latestPermTransactionId;
            mRequestsPack = requestsPack;
            mUserTable = userTable;
        }

        /// <summary>
        /// Same as the full constructor, but with a default transaction id.
        /// </summary>
        public PermissionsUpdates(ICollection<PermissionRecord> updatedElementPermissionRecords, ICollection<PermissionRecord> deletedElementPermissionRecords,
            ICollection<PermissionRecord> updatedWorksetPermissionRecords, UserTable userTable, RequestsPack requestsPack)
            : this(updatedElementPermissionRecords, deletedElementPermissionRecords, updatedWorksetPermissionRecords, userTable, requestsPack,
            new PermissionsTransactionId())
        {
        }

        /// <summary>
        /// Unlike the constructor above, this one builds its own element lists and sorts the mixed
        /// input by record.isDeleted(). For example, records A (live), B (deleted) and C (live)
        /// give updated [A, C] and deleted [B], keeping input order within each list.
        /// </summary>
        public PermissionsUpdates(ICollection<PermissionRecord> changedElementPermissionRecords,
            ICollection<PermissionRecord> updatedWorksetPermissionRecords, UserTable userTable, RequestsPack requestsPack,
            PermissionsTransactionId latestPermTransactionId)
        {
            mUpdatedElementPermissionRecords = new List<PermissionRecord>();
            mDeletedElementPermissionRecords = new List<PermissionRecord>();

            // initialize updated and deleted elements accordingly

            foreach (PermissionRecord record in changedElementPermissionRecords)
            {
                // isDeleted alone decides the bucket; records are neither copied nor checked for
                // duplicates.
                if (record.isDeleted())
                {
                    mDeletedElementPermissionRecords.Add(record);
                }
                else
                {
                    mUpdatedElementPermissionRecords.Add(record);
                }
            }

            mUpdatedWorksetPermissionRecords = updatedWorksetPermissionRecords;
            mPermissionsTransactionId = latestPermTransactionId;
            mRequestsPack = requestsPack;
            mUserTable = userTable;
        }

        public PermissionsUpdates(ICollection<PermissionRecord> changedElementPermissionRecords,
            ICollection<PermissionRecord> updatedWorksetPermissionRecords, UserTable userTable, RequestsPack requestsPack)
            : this(changedElementPermissionRecords, updatedWorksetPermissionRecords, userTable, requestsPack, new PermissionsTransactionId())
        {
        }

        /// <summary>
        /// The getters return the live collections, so adding to or removing from them changes what
        /// serialize writes.
        /// </summary>
        public ICollection<PermissionRecord> UpdatedElementPermissionRecords
        {
            get { return mUpdatedElementPermissionRecords; }
        }

        public ICollection<PermissionRecord> DeletedElementPermissionRecords
        {
            get { return mDeletedElementPermissionRecords; }
        }

        public ICollection<PermissionRecord> UpdatedWorksetPermissionRecords
        {
            get { return mUpdatedWorksetPermissionRecords; }
        }

        public PermissionsTransactionId PermissionsTransactionId
        {
            get { return mPermissionsTransactionId; }
        }

        public RequestsPack RequestsPack
        {
            get { return mRequestsPack; }
        }

        public UserTable UserTable
        {
            get { return mUserTable; }
        }

        /// <summary>
        /// Serialize this instance.
        /// </summary>
        /// <param name="writer">binary writer for serialization</param>
        virtual public void serialize(BinaryWriter writer)
        {
            // Each list is written as a 32-bit count followed by its records, so a reader knows
            // where one list ends and the next begins.
            writer.Write(mUpdatedElementPermissionRecords.Count);
            foreach (var record in mUpdatedElementPermissionRecords)
            {
                record.serialize(writer);
            }

            writer.Write(mDeletedElementPermissionRecords.Count);
            foreach (var id in mDeletedElementPermissionRecords)
            {
                id.serialize(writer);
            }

            writer.Write(mUpdatedWorksetPermissionRecords.Count);
            foreach (var record in mUpdatedWorksetPermissionRecords)
            {
                record.serialize(writer);
            }

            // The three single objects come last and in this exact order, and deserialize reads
            // them in the same order.
            mPermissionsTransactionId.serialize(writer);

            mRequestsPack.serialize(writer);

            mUserTable.serialize(writer);
        }

        /// <summary>
        /// Deserialize into this instance.
        /// </summary>
        /// <param name="reader">binary reader to be deserialized from</param>
        virtual public void deserialize(BinaryReader reader)
        {
            // Existing contents are dropped first, so a reused instance holds only what was read.
            mUpdatedElementPermissionRecords.Clear();
            mDeletedElementPermissionRecords.Clear();
            mUpdatedWorksetPermissionRecords.Clear();

            var updatedElementPermissionRecordsCount = reader.ReadInt32();
            for (var i = 0; i < updatedElementPermissionRecordsCount; i++)
            {
                // The stream carries no record kind, so the list position decides which id and
                // info types are built: the element lists use ElementPermissionId with
                // ElementPermissionInfoExt.
                var record = new PermissionRecord(new ElementPermissionId(), new ElementPermissionInfoExt());
                record.deserialize(reader);

                mUpdatedElementPermissionRecords.Add(record);
            }

            var deletedElementPermissionRecordsCount = reader.ReadInt32();

            for (var i = 0; i < deletedElementPermissionRecordsCount; i++)
            {
                var record = new PermissionRecord(new ElementPermissionId(), new ElementPermissionInfoExt());
                record.deserialize(reader);

                mDeletedElementPermissionRecords.Add(record);
            }

            var updatedWorksetPermissionRecordsCount = reader.ReadInt32();

            for (var i = 0; i < updatedWorksetPermissionRecordsCount; i++)
            {
                // The third list holds workset records, so each one is prepared with
                // WorksetPermissionId and WorksetPermissionInfo before its fields are read.
                var record = new PermissionRecord(new WorksetPermissionId(), new WorksetPermissionInfo());
                record.deserialize(reader);

                mUpdatedWorksetPermissionRecords.Add(record);
            }

            // These objects are filled in place, so the references held before the call stay the
            // same.
            mPermissionsTransactionId.deserialize(reader);

            mRequestsPack.deserialize(reader);

            mUserTable.deserialize(reader);
        }
    }
}
