/*
 * Extends the permissions update payload with a list of permission request ids that are now
 * obsolete. Workset permission records are always empty for this kind of update. The binary form
 * is the base layout followed by a 32-bit count and the request ids.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    using global::System;
    using global::System.IO;
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;

    [DataContract(Name = "PermissionsRequestsUpdateData", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class PermissionsRequestsUpdateData : PermissionsUpdates
    {
        /// <summary>
        /// Passes a fresh empty list as the workset records, so serialize writes a zero count for
        /// them. The base constructor splits the changed element records into updated and deleted.
        /// </summary>
        public PermissionsRequestsUpdateData(ICollection<PermissionRequestId> obsoletedRequests, ICollection<PermissionRecord> changedElementPermissionRecords,
            UserTable newUserTable, RequestsPack requestsPack, PermissionsTransactionId latestPermTransactionId)
            : base(changedElementPermissionRecords, new List<PermissionRecord>(), newUserTable, requestsPack, latestPermTransactionId)
        {
            ObsoleteRequestIds = obsoletedRequests;
        }

        public PermissionsRequestsUpdateData()
            : base()
        {
            ObsoleteRequestIds = new List<PermissionRequestId>();
        }

        [DataMember(Name = "ObsoleteRequestIds")]
        public ICollection<PermissionRequestId> ObsoleteRequestIds { get; private set; }

        override public void serialize(BinaryWriter writer)
        {
            base.serialize(writer);

            writer.Write(ObsoleteRequestIds.Count);
            foreach (var id in ObsoleteRequestIds)
            {
                id.serialize(writer);
            }
        }

        override public void deserialize(BinaryReader reader)
        {
            ObsoleteRequestIds.Clear();

            base.deserialize(reader);

            // The count is read as Int32 to match writer.Write(int) in serialize; a count of zero
            // skips the loop.
            var obsoleteRequestIdsCount = reader.ReadInt32();
            for (var i = 0; i < obsoleteRequestIdsCount; i++)
            {
                var id = new PermissionRequestId();
                id.deserialize(reader);

                ObsoleteRequestIds.Add(id);
            }
        }
    }
}
