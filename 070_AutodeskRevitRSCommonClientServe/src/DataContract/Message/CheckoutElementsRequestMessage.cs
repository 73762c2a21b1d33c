/*
 * Wrapped message contracts for checking out elements. The request sends the elements as a stream
 * body plus several header values. The response adds a checkout flag to the inherited permissions
 * update stream.
 */
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {
    [MessageContract(WrapperName = "CheckoutElementsRequestMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class CheckoutElementsRequestMessage: ModelSessionTokenRequestMessage {
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public PermissionsTransactionId BasePermTransactionId { get; set; }

        /// <summary>
        /// The stream is the only body member, so every other value travels as a header.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 0)]
        public Stream ToCheckoutElementsData { get; set; }

        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public bool PreCheckout { get; set; }

        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public bool PlaceRequest { get; set; }

        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public ModelVersion LocalModelVersion { get; set; }
    }

    /// <summary>
    /// Disposing this response closes the inherited PermissionsUpdatesData stream through
    /// PermissionsUpdatesResponseMessage.
    /// </summary>
    [MessageContract(WrapperName = "CheckoutElementsResponseMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class CheckoutElementsResponseMessage: PermissionsUpdatesResponseMessage {
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public bool Checkedout { get; set; }
    }
}
