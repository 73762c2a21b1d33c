using System.Runtime.Serialization;
using System.ServiceModel;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {
    /// <summary>
    /// The only payload is a bool, so Dispose has nothing of its own to free. Subclasses release
    /// their own resources by overriding Dispose(bool).
    /// </summary>
    [MessageContract(WrapperName = "ForceRelinquishExceptPermissionsResponseMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class ForceRelinquishExceptPermissionsResponseMessage: global::System.IDisposable {
        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 0)]
        public bool DidSucceed { get; set; }

        #region Dispose method - IDisposable pattern implementation
        /*
         * Implementing IDisposable pattern: http://msdn.microsoft.com/en-us/library/b1yfkh5e(v=vs.80).aspx
         * 
         * Dispose implementation defines 2 methods: Dispose() and Dispose(bool disposing).
         * Class client code should call Dispose() method explicitly when dealing with unmanaged resources to free them in explicit manner.
         * This should be done as soon as resources are no longer needed.
         */
        public void Dispose() {
            // This call passes true so that overrides know it comes from explicit disposal and may
            // touch managed members.
            Dispose(true);
            // The object is already cleaned up, so any finalizer run is skipped.
            global::System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
        }
        #endregion
    }
}
