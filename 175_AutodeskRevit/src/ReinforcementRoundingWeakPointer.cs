namespace Autodesk.Revit
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Owns only the native weak link to a rounding manager, never the manager itself.
    /// </summary>
    internal class ReinforcementRoundingWeakPointer : IDisposable
    {
        private unsafe ReinforcementRoundingWeakPointerNative* m_weakPtr;

        private void WrapperFinalizer()
        {
            this.deleteWeakPointer();
        }

        private void WrapperDestructor()
        {
            this.deleteWeakPointer();
        }

        /// <summary>
        /// Clears the field in finally, so the link is released at most once even if jvj throws.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try {
                ReinforcementRoundingWeakPointerNative* pWeakPtr = this.m_weakPtr;
                if (pWeakPtr != null) {
                    Module1.jvj(pWeakPtr, 1u);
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

        /// <summary>
        /// Both Dispose branches do the same thing, so finalizing after Dispose finds a null field
        /// and does nothing.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
