/*
 * Wrapped request that adds one body member to the model session token request: the users whose
 * permissions are not to be forcibly relinquished.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {
    [MessageContract(WrapperName = "ForceRelinquishExceptPermissionsRequestMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class ForceRelinquishExceptPermissionsRequestMessage: ModelSessionTokenRequestMessage {
        /// <summary>
        /// Typed as IEnumerable, so any sequence of names fits, including an empty one.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 0)]
        public IEnumerable<string> UsersNotToForceRelinquish { get; set; }
    }
}
