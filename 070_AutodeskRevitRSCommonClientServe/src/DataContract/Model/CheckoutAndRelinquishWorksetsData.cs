/*
 * Carries one request that checks out and relinquishes worksets together: two workset lists, the
 * element permissions to keep, the last modification episode seen and an all-or-nothing flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    [DataContract(Name = "CheckoutAndRelinquishWorksetsData", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class CheckoutAndRelinquishWorksetsData
    {
        [DataMember(Name = "LastModificationEpisode")]
        public EpisodeId LastModificationEpisode;

        [DataMember(Name = "ChangeAllOrNone")]
        public bool ChangeAllOrNone;

        /// <summary>
        /// Every collection starts empty rather than null, so callers can add to it directly. The
        /// episode defaults to EpisodeId.Invalid and ChangeAllOrNone defaults to true.
        /// </summary>
        public CheckoutAndRelinquishWorksetsData()
        {
            WorksetsToCheckout = new List<WorksetPermissionId>();
            WorksetsToRelinquish = new List<WorksetPermissionId>();
            ElementsToKeepPermissions = new List<ElementPermissionId>();
            LastModificationEpisode = EpisodeId.Invalid;
            ChangeAllOrNone = true;
        }

        /// <summary>
        /// The setters are private, so these lists are filled through Add and are never replaced
        /// outside the class.
        /// </summary>
        [DataMember(Name = "WorksetsToCheckout")]
        public ICollection<WorksetPermissionId> WorksetsToCheckout { get; private set; }

        [DataMember(Name = "WorksetsToRelinquish")]
        public ICollection<WorksetPermissionId> WorksetsToRelinquish { get; private set; }

        [DataMember(Name = "ElementsToKeepPermissions")]
        public ICollection<ElementPermissionId> ElementsToKeepPermissions { get; private set; }
    }
}
