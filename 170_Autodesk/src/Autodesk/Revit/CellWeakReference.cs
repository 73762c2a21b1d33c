/*
 * Owns a native CellWeakPointer and frees it through deleteWeakPointer, from either Dispose or the
 * finalizer. The field is nulled each time, so disposing twice frees it only once.
 */
using System;
using System.Runtime.InteropServices;
namespace Autodesk.Revit
{
    internal unsafe partial class CellWeakReference: IDisposable
    {
        private global::CellWeakPointer* m_weakPtr;

        ~CellWeakReference()
        {
            Dispose(false);
        }

        private void deleteWeakPointer()
        {
            try
            {
                global::CellWeakPointer* pWeakPtr = m_weakPtr;
                if (pWeakPtr != null)
                {
                    // Flag 1 is passed to the scalar deleting destructor, as every weak-reference
                    // class here does.
                    global::Module1.CellWeakPointer_scalarDeletingDtor(pWeakPtr, 1u);
                }
            }
            finally
            {
                // This runs in finally, so the field is cleared even if the destructor throws, and
                // a later call sees null and does nothing.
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
            // Keeps the instance reachable until SuppressFinalize has run, so the finalizer cannot
            // race this call.
            GC.KeepAlive(this);
        }
    }
}
