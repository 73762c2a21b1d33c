/*
 * Holds a native weak pointer to a SlabShapeVertex for proxies that do not own their vertex.
 * assign builds a new 8-byte ProxyLink over the vertex's referenceable part, after freeing any
 * earlier link. getValidPtr resolves that link, with validation of the pointer before the lookup
 * and of the result after it. deleteWeakPointer is shared by assign, Dispose and the finalizer,
 * and it always leaves the field null, so it is safe to repeat.
 */
using System;
using System.Runtime.InteropServices;
namespace Autodesk.Revit
{
    internal unsafe partial class VertexWeakReference: IDisposable
    {
        /// <summary>
        /// Null until assign succeeds, and again after release.
        /// </summary>
        private global::VertexWeakPointer* m_weakPtr;

        ~VertexWeakReference()
        {
            Dispose(false);
        }

        private void deleteWeakPointer()
        {
            try
            {
                global::VertexWeakPointer* pWeakPtr = m_weakPtr;
                if (pWeakPtr != null)
                {
                    // Flag 1 is passed to the scalar deleting destructor, the same as in the other
                    // weak-reference classes.
                    global::Module1.VertexWeakPointer_scalarDeletingDtor(pWeakPtr, 1u);
                }
            }
            finally
            {
                // Cleared in finally, so a failed destructor never leaves the old address behind.
                m_weakPtr = null;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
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

        internal VertexWeakReference()
        {
            m_weakPtr = null;
        }

        internal void assign(global::SlabShapeVertex* pObject)
        {
            // Freed before allocating, so reassignment never holds two links.
            deleteWeakPointer();
            global::VertexWeakPointer* pNewWeakPtr = (global::VertexWeakPointer*) global::Module1.@new(8ul);
            bool constructed = false;
            global::VertexWeakPointer* pResult;
            try
            {
                if (pNewWeakPtr != null)
                {
                    // A null vertex gives a link to null; getValidPtr then returns whatever the
                    // validation allows for null.
                    global::ReferenceableClass* pReferenceable = pObject != null ? global::Module1.ReferenceableClass_getReferenceable((global::ReferenceableClass*) pObject) : null;
                    global::Module1.ProxyLink_Ctor((global::ProxyLink*) pNewWeakPtr, pReferenceable);
                    pResult = pNewWeakPtr;
                }
                else
                {
                    pResult = null;
                }
                // If construction throws, this stays false, finally frees the 8-byte block, and
                // m_weakPtr stays null.
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    global::Module1.delete(pNewWeakPtr, 8ul);
                }
            }
            // This is null when the allocation returned null.
            m_weakPtr = pResult;
        }

        internal global::SlabShapeVertex* getValidPtr()
        {
            global::Module1.validateManagedInstance(m_weakPtr);
            global::SlabShapeVertex* pObject = (global::SlabShapeVertex*) global::Module1.ProxyLink_get((global::ProxyLink*) m_weakPtr);
            global::Module1.validateNativeInstance(pObject);
            // Stops the finalizer from deleting the link while it is being read.
            GC.KeepAlive(this);
            return pObject;
        }
    }
}
