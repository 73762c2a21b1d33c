/*
 * Extends the permissions update payload with two groups of workset permission ids: one for
 * worksets in contention and one for polluted worksets. The binary form is the base layout, then a
 * 32-bit count with the contention ids, then a count with the polluted ids. deserialize reads them
 * back in that same order.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    using global::System;
    using global::System.IO;
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;

    [DataContract(Name = "PermissionsWorksetsUpdateData", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class PermissionsWorksetsUpdateData : PermissionsUpdates
    {
        /// <summary>
        /// The base constructor splits the element records into updated and deleted. The two
        /// workset id sets are kept by reference and exposed as collections.
        /// </summary>
        public PermissionsWorksetsUpdateData(ISet<WorksetPermissionId> contentionWorksetIds, ISet<WorksetPermissionId> pollutedWorksetIds,
            ICollection<PermissionRecord> changedElementPermissionRecords, ICollection<PermissionRecord> updatedWorksetPermissionRecords, UserTable newUserTable,
            RequestsPack requestsPack, PermissionsTransactionId latestPermTransactionId)
            : base(changedElementPermissionRecords, updatedWorksetPermissionRecords, newUserTable, requestsPack, latestPermTransactionId)
        {
            ContentionWorksetIds = contentionWorksetIds;
            PollutedWorksetIds = pollutedWorksetIds;
        }

        public PermissionsWorksetsUpdateData()
            : base()
        {
            // The parameterless form uses lists instead of sets, so ids added later may repeat,
            // while the sets from the other constructor hold each id once.
            ContentionWorksetIds = new List<WorksetPermissionId>();
            PollutedWorksetIds = new List<WorksetPermissionId>();
        }

        [DataMember(Name = "ContentionWorksetIds")]
        public ICollection<WorksetPermissionId> ContentionWorksetIds { get; private set; }
        [DataMember(Name = "PollutedWorksetIds")]
        public ICollection<WorksetPermissionId> PollutedWorksetIds { get; private set; }

        override public void serialize(BinaryWriter writer)
        {
            base.serialize(writer);

            writer.Write(ContentionWorksetIds.Count);
            foreach (WorksetPermissionId id in ContentionWorksetIds)
            {
                id.serialize(writer);
            }

            writer.Write(PollutedWorksetIds.Count);
            foreach (WorksetPermissionId id in PollutedWorksetIds)
            {
                id.serialize(writer);
            }
        }

        override public void deserialize(BinaryReader reader)
        {
            // Both collections are emptied before the base part is read, so nothing from an
            // earlier state remains.
            ContentionWorksetIds.Clear();
            PollutedWorksetIds.Clear();

            base.deserialize(reader);

            var contentionWorksetIdsCount = reader.ReadInt32();
            for (int i = 0; i < contentionWorksetIdsCount; i++)
            {
                var id = new WorksetPermissionId();
                id.deserialize(reader);

                ContentionWorksetIds.Add(id);
            }

            // The polluted count sits right after the last contention id, so the two loops must
            // keep this order.
            var pollutedWorksetIdsCount = reader.ReadInt32();
            for (int i = 0; i < pollutedWorksetIdsCount; i++)
            {
                var id = new WorksetPermissionId();
                id.deserialize(reader);

                PollutedWorksetIds.Add(id);
            }
        }
    }
}
