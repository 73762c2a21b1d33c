/*
 * Extends the permission update data with the id of a permission request that was just placed, or
 * null when none was. Its binary form is the base data followed by a presence flag and, when the
 * flag is true, the request id. serialize and deserialize must stay in step on this layout.
 */
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// Class for StubAction to stub the PermissionsElementCheckoutUpdateData
    /// </summary>
    public class PermissionsElementCheckoutUpdateData : PermissionsUpdates
    {
        // record the ID of a permission request just placed, should be null if there is no request placed.
        public PermissionRequestId RequestPlaced { get; private set; }

        // convenient constructor
        public PermissionsElementCheckoutUpdateData(ICollection<PermissionRecord> changedElementPermissionRecords,
            ICollection<PermissionRecord> updatedWorksetPermissionRecords,
            UserTable newUserTable,
            RequestsPack requestsPack,
            PermissionRequestId requestPlaced) : base(changedElementPermissionRecords, updatedWorksetPermissionRecords, newUserTable, requestsPack)
        {
            RequestPlaced = requestPlaced;
        }

        /// <summary>
        /// Writes the base fields first, then true followed by the request id, or just false when
        /// RequestPlaced is null.
        /// </summary>
        public override void serialize(BinaryWriter writer)
        {
            base.serialize(writer);
            if (null != RequestPlaced)
            {
                writer.Write(true);
                RequestPlaced.serialize(writer);
            }
            else
            {
                writer.Write(false);
            }
        }

        /// <summary>
        /// Reads in the same order as serialize; a false flag sets RequestPlaced to null, so a
        /// reused instance does not keep an earlier request.
        /// </summary>
        public override void deserialize(BinaryReader reader)
        {
            base.deserialize(reader);
            bool hasReueqt = reader.ReadBoolean();
            if (hasReueqt == true)
            {
                RequestPlaced = new PermissionRequestId();
                RequestPlaced.deserialize(reader);
            }
            else
            {
                RequestPlaced = null;
            }
        }
        
        /// <summary>
        /// Leaves RequestPlaced null until deserialize fills it.
        /// </summary>
        public PermissionsElementCheckoutUpdateData() 
        { }
    }
}
