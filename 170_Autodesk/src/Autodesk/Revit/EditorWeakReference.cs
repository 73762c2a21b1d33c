/*
 * Holds a native weak pointer to a SlabShapeEditor for proxies that do not own their editor.
 * assign swaps in a new 8-byte ProxyLink built over the editor's referenceable part. getValidPtr
 * resolves the link and validates both the managed pointer and the native result.
 * deleteWeakPointer is the single release path, shared by assign, Dispose and the finalizer, and
 * it leaves the field null so a second release skips the destructor.
 */
using System;
using System.Runtime.InteropServices;
namespace Autodesk.Revit
{
    internal unsafe partial class EditorWeakReference: IDisposable
    {
        private global::EditorWeakPointer* m_weakPtr;

        ~EditorWeakReference()
        {
            Dispose(false);
        }

        private void deleteWeakPointer()
        {
            try
            {
                global::EditorWeakPointer* pWeakPtr = m_weakPtr;
                if (pWeakPtr != null)
                {
                    // Destroys the link through its scalar deleting destructor with flag 1.
                    global::Module1.EditorWeakPointer_scalarDeletingDtor(pWeakPtr, 1u);
                }
            }
            finally
            {
                // Clearing in finally keeps the field null even when destruction throws.
                m_weakPtr = null;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The same release runs whether disposing is true or false, because the only resource
            // is native.
            deleteWeakPointer();
        }

        /// <summary>
        /// Disposes this weak reference.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        internal EditorWeakReference()
        {
            m_weakPtr = null;
        }

        internal void assign(global::SlabShapeEditor* pObject)
        {
            deleteWeakPointer();
            // A raw 8-byte block; a ProxyLink is constructed in place below.
            global::EditorWeakPointer* pNewWeakPtr = (global::EditorWeakPointer*) global::Module1.@new(8ul);
            bool constructed = false;
            global::EditorWeakPointer* pResult;
            try
            {
                if (pNewWeakPtr != null)
                {
                    // A null editor yields a link to null, and resolving it later returns null.
                    global::ReferenceableClass* pReferenceable = pObject != null ? global::Module1.ReferenceableClass_getReferenceable((global::ReferenceableClass*) pObject) : null;
                    global::Module1.ProxyLink_Ctor((global::ProxyLink*) pNewWeakPtr, pReferenceable);
                    pResult = pNewWeakPtr;
                }
                else
                {
                    pResult = null;
                }
                // If the referenceable lookup or the constructor throws, this stays false and
                // finally frees the block, so nothing leaks and m_weakPtr remains null.
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    global::Module1.delete(pNewWeakPtr, 8ul);
                }
            }
            // Assigned only after success; this is null if the allocation returned null.
            m_weakPtr = pResult;
        }

        internal global::SlabShapeEditor* getValidPtr()
        {
            global::Module1.validateManagedInstance(m_weakPtr);
            // The cast assumes the link was created by assign from a SlabShapeEditor.
            global::SlabShapeEditor* pObject = (global::SlabShapeEditor*) global::Module1.ProxyLink_get((global::ProxyLink*) m_weakPtr);
            global::Module1.validateNativeInstance(pObject);
            // Prevents finalization, which would delete the link, while the pointer is being
            // resolved.
            GC.KeepAlive(this);
            return pObject;
        }
    }
}
