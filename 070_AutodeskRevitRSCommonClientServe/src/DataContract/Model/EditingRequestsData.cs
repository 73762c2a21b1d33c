/*
 * Groups the permission request ids that one editing reply grants, denies or retracts, plus the
 * element permissions to leave out of the grants. ElemCountToGrant has no DataMember attribute,
 * unlike the collections, so data-contract serialization does not include it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    [DataContract(Name = "EditingRequestsData", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class EditingRequestsData
    {
        /// <summary>
        /// All four collections start empty, so an instance that is never filled asks for no action
        /// of any kind.
        /// </summary>
        public EditingRequestsData()
        {
            RequestIdsToGrant = new List<PermissionRequestId>();
            ElementIdsToExcludeFromGrant = new List<ElementPermissionId>();
            RequestIdsToDeny = new List<PermissionRequestId>();
            RequestIdsToRetract = new List<PermissionRequestId>();
        }

        [DataMember(Name = "RequestIdsToGrant")]
        public ICollection<PermissionRequestId> RequestIdsToGrant { get; private set; }

        [DataMember(Name = "ElementIdsToExcludeFromGrant")]
        public ICollection<ElementPermissionId> ElementIdsToExcludeFromGrant { get; private set; }

        // This in general is redundant, since it can be computed as
        // RequestIdsToGrant.GetRequestedElementCount()-ElementIdsToExcludeFromGrant.Count,
        // but it also handles serialization of invalid ElementPermissionId instances correctly.
        public int ElemCountToGrant { get; set; }

        [DataMember(Name = "RequestIdsToDeny")]
        public ICollection<PermissionRequestId> RequestIdsToDeny { get; private set; }

        [DataMember(Name = "RequestIdsToRetract")]
        public ICollection<PermissionRequestId> RequestIdsToRetract { get; private set; }
    }
}
