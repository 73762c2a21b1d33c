using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// A permission request, specifying a set of element ids for which permissions are requested.
    /// </summary>
    [DataContract(
       Name = "ElementPermissionRequest",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    [KnownType( typeof( ElementPermissionId ) )]
    public class ElementPermissionRequest
       : ISerializableData, IComparable<ElementPermissionRequest>, ICloneable
    {
        /// <summary>
        /// Uniquely identifies the request among all permission requests in the model. This can be
        /// used when granting or denying permissions: When assigning a GrantOrDenyRequest, specifying
        /// here a request ID indicates that only permissions belonging to this request should be 
        /// granted or denied, starting with this request's IDs. All other permissions belonging to the
        /// same user can then be granted or denied by specifying other IDs in the same GrantOrDenyRequest.
        /// </summary>
        [DataMember(Name = "RequestId")]
        private PermissionRequestId mRequestId;

        [DataMember(Name = "CreationTimeStamp")]
        private TimeStamp mCreationTimeStamp;

        /// <summary>
        /// The ID of the user requesting the permissions.
        /// </summary>
        [DataMember(Name = "UserId")]
        private UserId mUserId;

        [DataMember(Name = "ElemIds")]
        private ElementPermissionIdSet mElemIds;

        /// <summary>
        /// Constructor, specifying all fields.
        /// </summary>
        public ElementPermissionRequest( PermissionRequestId reqId, UserId userId, TimeStamp creationTime, ElementPermissionIdSet elemIds )
        {
            // The request id and id set are copied so that the caller's objects are not shared
            // with this request.
            mRequestId = reqId.Clone() as PermissionRequestId;
            mCreationTimeStamp = creationTime;
            mUserId = userId;
            mElemIds = new ElementPermissionIdSet( elemIds );
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ElementPermissionRequest()
        {
            mRequestId = new PermissionRequestId();
            // A zero timestamp and an unassigned user mark a request that has not been filled in.
            mCreationTimeStamp = new TimeStamp( 0 );
            mUserId = UserId.Unassigned;
            mElemIds = new ElementPermissionIdSet();
        }

        public void assign(ElementPermissionRequest other)
        {
            mRequestId = other.mRequestId.Clone() as PermissionRequestId;
            mCreationTimeStamp = other.mCreationTimeStamp;
            mUserId = other.mUserId;
            // The existing set is cleared and refilled rather than replaced, so any reference
            // already taken to ElementIdSet sees the new contents.
            mElemIds.Clear();
            foreach (ElementPermissionId eltPermId in other.mElemIds)
            {
                mElemIds.Add( eltPermId );
            }
        }
        /// <summary>
        /// Sets the RequestId property.
        /// </summary>
        public PermissionRequestId RequestId { get { return mRequestId; } set { mRequestId = value; } }
        /// <summary>
        /// Sets the permission's creationTimeStamp property.
        /// </summary>
        public TimeStamp CreationTimeStamp { get { return mCreationTimeStamp; } set { mCreationTimeStamp = value; } }
        /// <summary>
        /// Sets the UserId property.
        /// </summary>
        public UserId UserId { get { return mUserId; } set { mUserId = value; } }
        /// <summary>
        /// Sets the ElementIdSet property.
        /// </summary>
        public ElementPermissionIdSet ElementIdSet { get { return mElemIds; } set { mElemIds = value; } }

        /// <summary>
        /// Serialize to a data stream.
        /// Compatible with deserialize()
        /// </summary>
        public void serialize(BinaryWriter writer)
        {
            // Field order is request id, timestamp, user, element ids; deserialize must match it.
            mRequestId.serialize( writer );
            mCreationTimeStamp.serialize( writer );
            mUserId.serialize( writer );
            mElemIds.serialize( writer );
        }

        /// <summary>
        /// Deserialize object from a data stream.
        /// Compatible with serialize().
        /// </summary>
        public void deserialize(BinaryReader reader)
        {
            mRequestId.deserialize( reader );
            mCreationTimeStamp.deserialize( reader );
            mUserId.deserialize( reader );
            mElemIds.deserialize( reader );
        }

        public int CompareTo(ElementPermissionRequest other)
        {
            if (other == null)
            {
                return 1;
            }
            // Requests are ordered by request id only; Equals also compares timestamp, user and
            // ids.
            return mRequestId.CompareTo( other.mRequestId );
        }

        public override bool Equals( Object obj)
        {
            ElementPermissionRequest rhs = obj as ElementPermissionRequest;

            return rhs != null
                && mRequestId.Equals( rhs.mRequestId )
                && mCreationTimeStamp.Equals( rhs.mCreationTimeStamp )
                && mUserId.Equals( rhs.mUserId )
                && mElemIds.Equals( rhs.mElemIds );
        }

        public override int GetHashCode()
        {
            return mRequestId.GetHashCode();
        }

        public object Clone()
        {
            // Goes through assign so the clone gets its own id set.
            ElementPermissionRequest elemPermStatus = new ElementPermissionRequest();
            elemPermStatus.assign( this );
            return elemPermStatus;
        }
    }
}
