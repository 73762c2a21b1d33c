/*
 * Wraps a native RebarBendingDetailType as an ElementTypeProxy, with the pointer and ownership
 * flag given to the base class. getNativeObjectAsRebarBendingDetailType casts the base class's
 * NativeObject back to that type. The local release hook is empty, so disposal only forwards the
 * flag to base.Dispose.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System.Runtime.InteropServices;

    internal class RebarBendingDetailTypeProxy : ElementTypeProxy
    {
        internal unsafe RebarBendingDetailTypeProxy(global::RebarBendingDetailType* @object, [MarshalAs(UnmanagedType.U1)] bool owned) : base(@object, owned)
        {
        }

        internal unsafe global::RebarBendingDetailType* getNativeObjectAsRebarBendingDetailType()
        {
            // The unchecked cast relies on the constructor having been given a
            // RebarBendingDetailType pointer.
            return (global::RebarBendingDetailType*)NativeObject;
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
        /// The finally blocks keep base.Dispose running with the same flag if an overriding hook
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
