/*
 * Wraps a native FabricSheet as an ElementProxy, with pointer and ownership kept by the base
 * class. The local release hook is empty, so disposing or finalizing this proxy does nothing here
 * beyond calling base.Dispose with the same flag.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System.Runtime.InteropServices;

    /// <summary>
    ///    A fabric reinforcement sheet in a structural model.
    /// </summary>
    internal class FabricSheetProxy : ElementProxy
    {
        internal unsafe FabricSheetProxy(global::FabricSheet* @object, [MarshalAs(UnmanagedType.U1)] bool owned) : base(@object, owned)
        {
        }

        private void WrapperFinalizer()
        {
            this.ReleaseUnmanagedResources(true);
        }

        private void WrapperDestructor()
        {
            this.ReleaseUnmanagedResources(false);
        }

        internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// base.Dispose sits in finally blocks, so it runs even if an overriding
        /// ReleaseUnmanagedResources throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                try {
                    WrapperFinalizer();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                try {
                    WrapperDestructor();
                }
                finally {
                    base.Dispose(false);
                }
            }
        }
    }
}
