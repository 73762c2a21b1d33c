/*
 * Keeps a non-owning native link to a FabricWireItem so that FabricWireItemProxy can check later
 * whether a borrowed item still exists. assign replaces any earlier link with a new 8-byte one
 * bound through Module1.mom and Module1.mon. isValid and getValidPtr read the target back through
 * Module1.mof. deleteWeakPointer frees the link with Module1.jvi and clears the field.
 */
namespace Autodesk.Revit
{
    using System;
    using System.Runtime.InteropServices;

    internal class FabricWireWeakPointer : IDisposable
    {
        /// <summary>
        /// Null before assign and after any delete, which lets isValid return false without a
        /// native call.
        /// </summary>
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
        /// Drops any earlier link, then binds a new 8-byte native link to pObject.
        /// </summary>
        internal unsafe void assign(global::FabricWireItem* pObject)
        {
            deleteWeakPointer();
            global::FabricWireWeakPointerNative* pWeakPtr = (global::FabricWireWeakPointerNative*)Module1.@new(8ul);
            // m_weakPtr is set only after binding returns; if binding throws, the field keeps the
            // null that deleteWeakPointer left.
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

        internal unsafe global::FabricWireItem* getValidPtr()
        {
            // The link and then the target it yields both pass through the validate helpers before
            // the raw pointer is returned.
            Module1.validateManagedInstance(m_weakPtr);
            global::FabricWireItem* ret = (global::FabricWireItem*)Module1.mof((global::ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(ret);
            GC.KeepAlive(this);
            return ret;
        }

        private unsafe void deleteWeakPointer()
        {
            try {
                FabricWireWeakPointerNative* pWeakPtr = this.m_weakPtr;
                if (pWeakPtr != null) {
                    // The finally block clears m_weakPtr even if Module1.jvi throws, so a later
                    // Dispose or assign does not hand the same link to Module1.jvi again.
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
