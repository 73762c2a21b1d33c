/*
 * Wraps a native RebarBarType as an ElementTypeProxy, with pointer and ownership kept by the base
 * class. getNativeObjectAsRebarBarType casts NativeObject back to the native type. The release
 * hook here is empty, so disposal only passes the flag on to base.Dispose.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System.Runtime.InteropServices;

    internal class RebarBarTypeProxy : ElementTypeProxy
    {
        internal unsafe RebarBarTypeProxy(global::RebarBarType* @object, [MarshalAs(UnmanagedType.U1)] bool owned) : base(@object, owned)
        {
        }

        internal unsafe global::RebarBarType* getNativeObjectAsRebarBarType()
        {
            // The cast is unchecked and relies on the constructor having received a RebarBarType
            // pointer.
            return (global::RebarBarType*)NativeObject;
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
        /// The finally blocks make base.Dispose run even if an overriding ReleaseUnmanagedResources
        /// throws.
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
