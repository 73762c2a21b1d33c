namespace Autodesk.Revit
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Owns only the native weak link to a fabric wire item, not the item itself.
    /// </summary>
    internal class FabricWireWeakPointer : IDisposable
    {
        private unsafe FabricWireWeakPointerNative* m_weakPtr;

        private void WrapperFinalizer()
        {
            this.deleteWeakPointer();
        }

        private void WrapperDestructor()
        {
            this.deleteWeakPointer();
        }

        /// <summary>
        /// The field is nulled in finally, so jvi is never called twice for the same link.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try {
                FabricWireWeakPointerNative* pWeakPtr = this.m_weakPtr;
                if (pWeakPtr != null) {
                    Module1.jvi(pWeakPtr, 1u);
                }
            }
            finally {
                this.m_weakPtr = null;
            }
        }

        /// <summary>
        ///      Explicit dispose
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0) {
                this.deleteWeakPointer();
            }
            else {
                this.deleteWeakPointer();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
