/*
 * Wrapped request for relinquishing permissions. The local model version and the base permissions
 * transaction id go as headers, and the relinquish operation data is the only body member.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {
    [MessageContract(WrapperName = "RelinquishPermissionsRequestMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class RelinquishPermissionsRequestMessage: ModelSessionTokenRequestMessage {
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public ModelVersion LocalModelVersion { get; set; }

        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public PermissionsTransactionId BasePermTransactionId { get; set; }

        /// <summary>
        /// Its header pair matches GrantDenyRetractEditingRequestsRequestMessage; only the body
        /// type differs.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 0)]
        public RelinquishPermissionsOperationData RelinquishPermissionsData { get; set; }
    }
}
