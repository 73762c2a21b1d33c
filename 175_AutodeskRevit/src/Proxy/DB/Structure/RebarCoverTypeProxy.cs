/*
 * Wraps a native CoverType as an ElementTypeProxy, with the pointer and ownership flag passed to
 * the base class. getNativeObjectAsCoverType casts NativeObject back to CoverType*. The local
 * release hook is empty, so disposal only forwards the flag to base.Dispose.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System.Runtime.InteropServices;

    internal class RebarCoverTypeProxy : ElementTypeProxy
    {
        internal unsafe RebarCoverTypeProxy(global::CoverType* @object, [MarshalAs(UnmanagedType.U1)] bool owned) : base(@object, owned)
        {
        }

        internal unsafe global::CoverType* getNativeObjectAsCoverType()
        {
            // The cast is unchecked and relies on the constructor having received a CoverType
            // pointer.
            return (global::CoverType*)NativeObject;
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
        /// The finally blocks make base.Dispose run even if an override of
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
