/*
 * Keeps a non-owning native link to a ReinforcementRoundingManager so that
 * ReinforcementRoundingManagerProxy can check later whether a borrowed manager still exists.
 * assign replaces any earlier link with a new 8-byte one bound through Module1.mom and
 * Module1.mon. isValid and getValidPtr read the target back through Module1.mof. deleteWeakPointer
 * frees the link with Module1.jvj and clears the field.
 */
namespace Autodesk.Revit
{
    using System;
    using System.Runtime.InteropServices;

    internal class ReinforcementRoundingWeakPointer : IDisposable
    {
        /// <summary>
        /// Null before assign and after any delete, which lets isValid return false without a
        /// native call.
        /// </summary>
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
        /// Drops any earlier link, then binds a new 8-byte native link to pObject.
        /// </summary>
        internal unsafe void assign(global::ReinforcementRoundingManager* pObject)
        {
            deleteWeakPointer();
            global::ReinforcementRoundingWeakPointerNative* pWeakPtr = (global::ReinforcementRoundingWeakPointerNative*)Module1.@new(8ul);
            // m_weakPtr is set only after binding returns; if binding throws, the field keeps the
            // null left by deleteWeakPointer.
            Module1.mon((global::ProxyLink*)pWeakPtr, Module1.mom((global::ReferenceableClass*)pObject));
            m_weakPtr = pWeakPtr;
        }

        /// <summary>
        /// True while the link exists and still leads to a native object.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe bool isValid()
        {
            bool valid = m_weakPtr != null && Module1.mof((global::ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return valid;
        }

        internal unsafe global::ReinforcementRoundingManager* getValidPtr()
        {
            // The link is validated first, and the target Module1.mof yields is validated before
            // the raw pointer is returned.
            Module1.validateManagedInstance(m_weakPtr);
            global::ReinforcementRoundingManager* ret = (global::ReinforcementRoundingManager*)Module1.mof((global::ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(ret);
            // Keeps this wrapper, and so the link it frees, reachable until the native calls above
            // finish.
            GC.KeepAlive(this);
            return ret;
        }

        private unsafe void deleteWeakPointer()
        {
            try {
                ReinforcementRoundingWeakPointerNative* pWeakPtr = this.m_weakPtr;
                // The finally block clears the field even if Module1.jvj throws, so a later
                // Dispose or assign does not pass the same link to Module1.jvj again.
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
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                this.deleteWeakPointer();
            }
            else {
                this.deleteWeakPointer();
            }
        }

        public void Dispose()
        {
            // Frees the link and takes this object off the finalization queue.
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
