using System;
using Autodesk.Revit;

namespace Autodesk.Revit
{
    // Holds a weak pointer to a native object owned elsewhere.
    internal partial class WeakPointerHolder : IDisposable
    {
        /// <summary>
        /// Refers to a native object owned elsewhere; only the weak-pointer handle itself is
        /// released here.
        /// </summary>
        private unsafe bzi* m_weakPtr;

        // Destructor of C++ object
        private void Destroy()
        {
            deleteWeakPointer();
        }

        // Finalizer of C++ object
        private void DestroyOnFinalize()
        {
            deleteWeakPointer();
        }

        private unsafe void deleteWeakPointer()
        {
            try
            {
                // Read into a local so the release acts on one fixed value.
                bzi* link = m_weakPtr;
                if (link != null)
                {
                    // The second argument is passed as 1 for every release.
                    Module1.ibw(link, 1u);
                }
            }
            finally
            {
                // Cleared in a finally so that a throwing release still leaves no dangling handle
                // and later calls do nothing.
                m_weakPtr = null;
            }
        }

        // Releases the weak pointer
        protected virtual void Dispose(bool disposing)
        {
            // Both paths do the same thing, since releasing the handle touches no other managed
            // object.
            if (disposing)
            {
                deleteWeakPointer();
            }
            else
            {
                deleteWeakPointer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The handle is already released, so finalization is skipped.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit.Proxy.DB
{
    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::ColumnAttachment (APIColumnAttachmentProxy.h)
    /// <summary>
    ///  Describes how a family instance of type column is attached to its top and bottom referenced elements.
    /// </summary>
    internal class ColumnAttachmentProxy : IDisposable
    {
        // Wrapper of weak pointer to a native object owned elsewhere
        protected readonly WeakPointerHolder m_wpRefObject;

        // Pointer to native object created and owned by this managed object
        protected unsafe global::ColumnAttachment* m_pOwnedObject;

        // Destructor of C++ object
        private void Destroy()
        {
            ReleaseUnmanagedResources(disposing: true);
        }

        // Finalizer of C++ object
        private void DestroyOnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        // Frees the owned native object
        internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
        {
            // Only the owned copy is freed; an object reached through m_wpRefObject belongs to
            // someone else.
            global::ColumnAttachment* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                // On explicit dispose, the native object is cleaned up and deleted right away on
                // the calling thread.
                if (disposing)
                {
                    global::ColumnAttachment* pObject = ownedObject;
                    global::Module1.iyp(pObject);
                    global::Module1.iyk(pObject);
                }
                else if (global::Module1.ivc() != null)
                {
                    global::DiscardedObjectsHospice* pHospice = global::Module1.iuk(global::Module1.ivc());
                    ownedObject = m_pOwnedObject;
                    global::Module1.idi(pHospice, ownedObject);
                }
                else if (global::Module1.iur())
                {
                    ownedObject = m_pOwnedObject;
                    global::ColumnAttachment* pObject = ownedObject;
                    if (pObject != null)
                    {
                        global::Module1.iyp(pObject);
                        global::Module1.iyk(pObject);
                    }
                }
                // Cleared on every path, so a repeated release does nothing.
                m_pOwnedObject = null;
            }
        }

        // Managed wrapper public property Autodesk.Revit.DB.ColumnAttachment.IsValidObject
        public unsafe bool IsValidObject
        {
            get
            {
                // An owned object counts as valid as long as it exists; otherwise validity follows
                // the weak reference, whose target can disappear.
                bool result = ((m_pOwnedObject != null) ? true : m_wpRefObject.isValid());
                GC.KeepAlive(this);
                return result;
            }
        }

        // Get the valid pointer to the native object or throws an error
        protected unsafe global::ColumnAttachment* getValidObject()
        {
            // The owned object is preferred; the weak reference is only tried when nothing is
            // owned.
            global::ColumnAttachment* validPtr = m_pOwnedObject;
            if (validPtr == null)
            {
                validPtr = m_wpRefObject.getValidPtr();
            }
            if (validPtr == null)
            {
                throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\gensrc\\APIColumnAttachmentProxy.cpp", 352, "Autodesk::Revit::Proxy::DB::ColumnAttachmentProxy::getValidObject"), "Cannot access disposed object of type ColumnAttachment.");
            }
            // Keeps the wrapper alive until the pointer has been picked, so finalization cannot
            // free the owned object during the check.
            GC.KeepAlive(this);
            return validPtr;
        }

        internal unsafe global::ColumnAttachment* getNativeObjectAsColumnAttachment()
        {
            return getValidObject();
        }

        // Releases the owned native object and the weak reference
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The finally disposes the weak reference even if releasing the owned object
                    // throws.
                    ReleaseUnmanagedResources(disposing: true);
                }
                finally
                {
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                // The weak holder is left alone on finalization, since it may already be finalized
                // and runs its own cleanup.
                ReleaseUnmanagedResources(disposing: false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
