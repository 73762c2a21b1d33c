using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {
    /// <summary>
    /// This is the base for responses whose whole body is one permissions Stream. Derived responses
    /// add their fields as headers only, and they inherit this disposal.
    /// </summary>
    [MessageContract(WrapperName = "PermissionsUpdatesResponseMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class PermissionsUpdatesResponseMessage: global::System.IDisposable {
        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 0)]
        public Stream PermissionsUpdatesData { get; set; }

        #region Dispose method - IDisposable pattern implementation
        /*
         * Implementing IDisposable pattern: http://msdn.microsoft.com/en-us/library/b1yfkh5e(v=vs.80).aspx
         * 
         * Dispose implementation defines 2 methods: Dispose() and Dispose(bool disposing).
         * Class client code should call Dispose() method explicitly when dealing with unmanaged resources to free them in explicit manner.
         * This should be done as soon as resources are no longer needed.
         */
        public void Dispose() {
            // This call passes true, so the stream is closed here and not left to a finalizer.
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            // The stream is closed only on explicit disposal. On a finalizer path it may already
            // have been finalized, so touching it there is unsafe.
            if (disposing && null != PermissionsUpdatesData) {
                PermissionsUpdatesData.Close();
            }
        }
        #endregion
    }
}
