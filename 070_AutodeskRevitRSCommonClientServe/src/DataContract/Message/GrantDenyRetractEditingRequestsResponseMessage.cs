/*
 * Wrapped response whose body is a stream of permission request updates; disposing the message
 * closes that stream.
 */
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {
    [MessageContract(WrapperName="GrantDenyRetractEditingRequestsResponseMessage", WrapperNamespace=Namespaces.MESSAGE_NAMESPACE, IsWrapped=true)]
    public class GrantDenyRetractEditingRequestsResponseMessage: global::System.IDisposable {
        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 0)]
        public Stream PermissionsRequestsUpdateData { get; set; }

        #region Dispose method - IDisposable pattern implementation
        /*
         * Implementing IDisposable pattern: http://msdn.microsoft.com/en-us/library/b1yfkh5e(v=vs.80).aspx
         */
        public void Dispose() {
            // The null check covers a response whose body was never set. Unlike
            // PermissionsUpdatesResponseMessage, this class has no virtual Dispose overload and
            // does not suppress finalization.
            if (null != PermissionsRequestsUpdateData) {
                PermissionsRequestsUpdateData.Close();
            }
        }
        #endregion
    }
}
