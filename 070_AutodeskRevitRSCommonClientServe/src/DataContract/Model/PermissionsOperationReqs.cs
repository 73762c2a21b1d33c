/*
 * Data bag describing one permissions operation: elements to borrow, self-borrow or relinquish,
 * worksets to acquire or relinquish, requests to grant or deny, and flags for placing a request
 * and removing all permissions. It does no checks of its own; callers fill the properties and the
 * contract serializer carries them. After default construction every collection is null, both
 * flags are false and UserCount is 0.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// StubAction class for updating permissions.
    /// </summary>
    [DataContract(Name = "PermissionsOperationReqs", Namespace = CommonConstants.WcfNamespace)]
    public class PermissionsOperationReqs
    {
        /// <summary>
        /// Each collection is a data member and may be null when the sender did not set it, so
        /// readers must handle null as well as empty.
        /// </summary>
        [DataMember(Name = "ElementsToBorrow")]
        private ICollection<KingElementSnapshot> mElementsToBorrow;
        [DataMember(Name = "ElementsToSelfBorrow")]
        private ICollection<KingElementSnapshot> mElementsToSelfBorrow;
        [DataMember(Name = "ElementsToRelinquish")]
        private ICollection<KingElementSnapshot> mElementsToRelinquish;
        [DataMember(Name = "WorksetsToAcquire")]
        private ICollection<WorksetPermissionId> mWorksetsToAcquire;
        [DataMember(Name = "WorksetsToRelinquish")]
        private ICollection<WorksetPermissionId> mWorksetsToRelinquish;
        [DataMember(Name = "RequestsToGrant")]
        private IList<GrantOrDenyRequest> mRequestsToGrant;
        [DataMember(Name = "RequestsToDeny")]
        private IList<GrantOrDenyRequest> mRequestsToDeny;
        /// <summary>
        /// The two flags default to false when not set.
        /// </summary>
        [DataMember(Name = "ToPlaceRequest")]
        private bool mToPlaceRequest;      
        [DataMember(Name = "ToRemoveAllPermissions")]
        private bool mToRemoveAllPermissions;
        /// <summary>
        /// Stored as given, with no range check.
        /// </summary>
        [DataMember(Name = "UserCount")]
        private int mUserCount;

        /// <summary>
        /// Leaves every collection null rather than empty.
        /// </summary>
        public PermissionsOperationReqs()
        {}

        /// <summary>
        /// Getters return the stored collection itself, not a copy, so changes made through it
        /// change this object.
        /// </summary>
        public ICollection<KingElementSnapshot> ElementsToBorrow
        {
            get { return mElementsToBorrow; }
            set { mElementsToBorrow = value; }
        }
        public ICollection<KingElementSnapshot> ElementsToSelfBorrow
        {
            get { return mElementsToSelfBorrow; }
            set { mElementsToSelfBorrow = value; }
        }
        public ICollection<KingElementSnapshot> ElementsToRelinquish
        {
            get { return mElementsToRelinquish; }
            set { mElementsToRelinquish = value; }
        }
        public ICollection<WorksetPermissionId> WorksetsToAcquire
        {
            get { return mWorksetsToAcquire; }
            set { mWorksetsToAcquire = value; }
        }
        public ICollection<WorksetPermissionId> WorksetsToRelinquish
        {
            get { return mWorksetsToRelinquish; }
            set { mWorksetsToRelinquish = value; }
        }
        public IList<GrantOrDenyRequest> RequestsToGrant
        {
            get { return mRequestsToGrant; }
            set { mRequestsToGrant = value; }
        }
        public IList<GrantOrDenyRequest> RequestsToDeny
        {
            get { return mRequestsToDeny; }
            set { mRequestsToDeny = value; }
        }
        public bool ToPlaceRequest
        {
            get { return mToPlaceRequest; }
            set { mToPlaceRequest = value; }
        }
        public bool ToRemoveAllPermissions
        {
            get { return mToRemoveAllPermissions; }
            set { mToRemoveAllPermissions = value; }
        }
        public int UserCount
        {
            get { return mUserCount; }
            set { mUserCount = value; }
        }
    }
}
