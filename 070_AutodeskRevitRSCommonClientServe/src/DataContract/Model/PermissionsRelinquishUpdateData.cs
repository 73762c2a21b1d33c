/*
 * Extends the permissions update payload with the set of element permission ids that were
 * relinquished. It carries that set both as a data contract member and through the hand-written
 * binary format. Its binary layout is the base class's layout followed by a 32-bit count and that
 * many ids, so serialize and deserialize must keep the same order.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    using global::System;
    using global::System.IO;
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;

    [DataContract(Name = "PermissionsRelinquishUpdateData", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class PermissionsRelinquishUpdateData : PermissionsUpdates
    {
        [DataMember(Name = "RelinquishedElementIds")]
        public ISet<ElementPermissionId> RelinquishedElementIds { get; private set; }

        public PermissionsRelinquishUpdateData(ISet<ElementPermissionId> relinquishedElementIds, ICollection<PermissionRecord> changedElementPermissionRecords,
            ICollection<PermissionRecord> updatedWorksetPermissionRecords, UserTable newUserTable, RequestsPack requestsPack, PermissionsTransactionId latestPermTransactionId)
            : base(changedElementPermissionRecords, updatedWorksetPermissionRecords, newUserTable, requestsPack, latestPermTransactionId)
        {
            // The set is stored as given, not copied, so later changes made by the caller show up
            // here and in what serialize writes.
            RelinquishedElementIds = relinquishedElementIds;
        }

        public PermissionsRelinquishUpdateData()
            : base()
        {
            // Starts empty so deserialize can clear and refill it in place.
            RelinquishedElementIds = new HashSet<ElementPermissionId>();
        }

        override public void serialize(BinaryWriter writer)
        {
            base.serialize(writer);

            writer.Write(RelinquishedElementIds.Count);
            foreach (var id in RelinquishedElementIds)
            {
                id.serialize(writer);
            }
        }

        override public void deserialize(BinaryReader reader)
        {
            // Dropping earlier contents means a second read into the same instance yields only the
            // ids from the stream.
            RelinquishedElementIds.Clear();

            base.deserialize(reader);

            var relinquishedElementIdsCount = reader.ReadInt32();
            for (var i = 0; i < relinquishedElementIdsCount; i++)
            {
                var id = new ElementPermissionId();
                id.deserialize(reader);

                RelinquishedElementIds.Add(id);
            }
        }
    }
}
