/*
 * Keeps one native link object that points at a BendingDetailCustomFieldProperties instance
 * without owning it, so a proxy can later ask whether that instance is still reachable. assign
 * allocates the 8-byte link and binds it through Module1.mom and Module1.mon. isValid and
 * getValidPtr read the target back through Module1.mof. deleteWeakPointer frees the link with
 * Module1.jvk. Because assign and Dispose both call deleteWeakPointer first, at most one link is
 * held at a time.
 */
namespace Autodesk.Revit
{
    using System;
    using System.Runtime.InteropServices;

    internal class BendingDetailWeakPointer : IDisposable
    {
        /// <summary>
        /// Null before assign and after every delete; isValid depends on that to answer false
        /// without calling into native code.
        /// </summary>
        private unsafe BendingDetailWeakPointerNative* m_weakPtr;

        internal unsafe BendingDetailWeakPointer()
        {
            this.m_weakPtr = null;
        }

        private void WrapperFinalizer()
        {
            this.deleteWeakPointer();
        }

        private void WrapperDestructor()
        {
            this.deleteWeakPointer();
        }

        internal unsafe void assign(BendingDetailCustomFieldProperties* pObject)
        {
            // Dropping the previous link first keeps a second assign from leaving the earlier
            // 8-byte allocation behind.
            this.deleteWeakPointer();
            BendingDetailWeakPointerNative* pWeakPtr = (BendingDetailWeakPointerNative*)Module1.@new(8ul);
            // constructed stays false only if the binding below throws, so the finally block frees
            // the raw allocation before the exception leaves this method.
            bool constructed = false;
            BendingDetailWeakPointerNative* pResult;
            try {
                if (pWeakPtr != null) {
                    ReferenceableClass* pReferenceable;
                    // A null target skips Module1.mom, and the link is bound with a null pointer
                    // instead.
                    if (pObject != null) {
                        pReferenceable = Module1.mom((ReferenceableClass*)pObject);
                    }
                    else {
                        pReferenceable = null;
                    }
                    Module1.mon((ProxyLink*)pWeakPtr, pReferenceable);
                    pResult = pWeakPtr;
                }
                else {
                    // If the allocation returned null, nothing is bound and m_weakPtr ends up
                    // null.
                    pResult = null;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    Module1.delete(pWeakPtr, 8ul);
                }
            }
            this.m_weakPtr = pResult;
        }

        internal unsafe BendingDetailCustomFieldProperties* getValidPtr()
        {
            // The link is validated before it is read, and the target that Module1.mof yields is
            // validated before it is returned.
            Module1.validateManagedInstance(m_weakPtr);
            BendingDetailCustomFieldProperties* pObject = (BendingDetailCustomFieldProperties*)Module1.mof((ProxyLink*)this.m_weakPtr);
            Module1.validateNativeInstance(pObject);
            // Keeps this wrapper, and so the link it frees, reachable until the native calls above
            // have finished.
            GC.KeepAlive(this);
            return pObject;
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

        private unsafe void deleteWeakPointer()
        {
            try {
                BendingDetailWeakPointerNative* pWeakPtr = this.m_weakPtr;
                // The finally block clears the field even if Module1.jvk throws, so a second
                // delete finds null and calls nothing.
                if (pWeakPtr != null) {
                    Module1.jvk(pWeakPtr, 1u);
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
            // Frees the link, then removes this object from the finalization queue.
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
