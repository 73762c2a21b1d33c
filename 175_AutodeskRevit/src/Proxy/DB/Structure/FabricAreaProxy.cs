/*
 * Wraps a native FabricArea as an ElementProxy, with pointer and ownership handled by the base
 * class. getNativeObjectAsFabricArea casts the base class's NativeObject back to FabricArea*. The
 * local release hook is empty, so Dispose only forwards the flag to the base class.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System.Runtime.InteropServices;

    /// <summary>
    ///    A fabric reinforcement area in a structural model.
    /// </summary>
    internal class FabricAreaProxy : ElementProxy
    {
        internal unsafe FabricAreaProxy(global::FabricArea* @object, [MarshalAs(UnmanagedType.U1)] bool owned) : base(@object, owned)
        {
        }

        internal unsafe global::FabricArea* getNativeObjectAsFabricArea()
        {
            // The cast is unchecked and relies on the constructor having received a FabricArea
            // pointer.
            return (global::FabricArea*)NativeObject;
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
        /// The finally blocks let base.Dispose run with the same flag even if an overriding release
        /// hook throws.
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
