/*
 * Wrapped request for all permissions updates that sends only headers: the local transaction id,
 * the local model version and a flag for not waiting on contention.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {

    [MessageContract(WrapperName = "ReadAllPermissionsUpdatesRequestMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class ReadAllPermissionsUpdatesRequestMessage: ModelSessionTokenRequestMessage {
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public PermissionsTransactionId LocalTransId { get; set; }

        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public ModelVersion LocalModelVersion { get; set; }

        /// <summary>
        /// No member is a body member, so every field of this request travels in headers.
        /// </summary>
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public bool NoWaitOnContention { get; set; }
    }
}
