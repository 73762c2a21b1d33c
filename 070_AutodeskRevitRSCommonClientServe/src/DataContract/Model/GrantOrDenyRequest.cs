/*
 * Names a permission request and a set of element permission ids to grant or deny. Copies are made
 * through assign, which clones the request id and refills the existing id set, and Clone builds a
 * default instance and assigns into it. Ordering and hashing use the request id alone, and
 * equality also requires the same id sets.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// A granting or denying request.  Specifies a set of element permissions to be granted or denied.
    /// </summary>
    [DataContract(
        Name = "GrantOrDenyRequest",
        Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class GrantOrDenyRequest
        : IComparable<GrantOrDenyRequest>, ICloneable
    {
        [DataMember(Name = "RequestId")]
        private PermissionRequestId mRequestId;

        [DataMember(Name = "ElemIds")]
        private ElementPermissionIdSet mElemIds;

        /// <summary>
        /// Constructor, specifying all fields.
        /// </summary>
        public GrantOrDenyRequest( PermissionRequestId reqId, ElementPermissionIdSet elemIds )
        {
            // The request id is cloned and the id set is built anew, so the request does not share
            // these objects with the caller.
            mRequestId = reqId.Clone() as PermissionRequestId;
            mElemIds = new ElementPermissionIdSet( elemIds );
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GrantOrDenyRequest()
        {
            mRequestId = new PermissionRequestId();
            mElemIds = new ElementPermissionIdSet();
        }

        public void assign(GrantOrDenyRequest other)
        {
            mRequestId = other.mRequestId.Clone() as PermissionRequestId;
            // The set object is kept, emptied, then refilled from the other request, so any code
            // holding a reference to this set sees the new contents.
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
        /// Sets the ElementIdSet property.
        /// </summary>
        public ElementPermissionIdSet ElementIdSet { get { return mElemIds; } set { mElemIds = value; } }

        public int CompareTo(GrantOrDenyRequest other)
        {
            if (other == null)
            {
                return 1;
            }
            // Requests with the same request id sort as equal even when their element sets differ.
            return mRequestId.CompareTo( other.mRequestId );
        }

        public override bool Equals(Object obj)
        {
            GrantOrDenyRequest rhs = obj as GrantOrDenyRequest;

            return rhs != null
               && mRequestId.Equals( rhs.mRequestId )
               && mElemIds.Equals( rhs.mElemIds );
        }

        public override int GetHashCode()
        {
            return mRequestId.GetHashCode();
        }

        public object Clone()
        {
            // Starting from the default constructor gives assign an empty set to fill.
            GrantOrDenyRequest clone = new GrantOrDenyRequest();
            clone.assign( this );
            return clone;
        }
    }

}
