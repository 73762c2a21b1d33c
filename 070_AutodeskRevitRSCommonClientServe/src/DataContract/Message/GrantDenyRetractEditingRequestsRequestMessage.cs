/*
 * Wrapped request acting on editing requests. The local model version and the base permissions
 * transaction id go as headers, and the requests data is the single body member.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {
    [MessageContract(WrapperName = "GrantDenyRetractEditingRequestsRequestMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class GrantDenyRetractEditingRequestsRequestMessage: ModelSessionTokenRequestMessage {
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public ModelVersion LocalModelVersion { get; set; }

        /// <summary>
        /// Uses the same header pair as the checkout and relinquish requests, paired here with a
        /// body of request data.
        /// </summary>
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public PermissionsTransactionId BasePermTransactionId { get; set; }

        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 0)]
        public EditingRequestsData RequestsData { get; set; }
    }
}
