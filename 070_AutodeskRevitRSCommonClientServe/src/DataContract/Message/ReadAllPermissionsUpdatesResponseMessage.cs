/*
 * Response that adds a latest permissions transaction id header to the inherited updates stream,
 * which the inherited Dispose closes.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {
    [MessageContract(WrapperName = "ReadAllPermissionsUpdatesResponseMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class ReadAllPermissionsUpdatesResponseMessage: PermissionsUpdatesResponseMessage {
        /// <summary>
        /// Pairs with LocalTransId in the request.
        /// </summary>
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public PermissionsTransactionId LatestTransId { get; set; }
    };
}
