using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
namespace Autodesk.Revit.Proxy.DB
{
    internal unsafe partial class SlabShapeVertexProxy: IDisposable
    {
        protected readonly Autodesk.Revit.VertexWeakReference m_wpRefObject;
        /// <summary>
        /// When non-null, this proxy owns the native vertex, and this field takes precedence over
        /// the weak reference in every lookup.
        /// </summary>
        protected global::SlabShapeVertex* m_pOwnedObject;

        ~SlabShapeVertexProxy()
        {
            Dispose(false);
        }

        /// <summary>
        /// Acts at most once per owned object: the field is reset afterwards, so later calls find
        /// null and do nothing.
        /// </summary>
        internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::SlabShapeVertex* pUnmanagedObject = m_pOwnedObject;
            if (pUnmanagedObject != null)
            {
                global::SlabShapeVertex* pObjectToDelete;
                if (disposing)
                {
                    pObjectToDelete = pUnmanagedObject;
                    global::SlabShapeVertex* pDisposedObject = pObjectToDelete;
                    // Must stay ahead of delete, which frees the object this call is given.
                    global::Module1.SlabShapeVertex_NullOutSlabShapeRefInRevitDb(pDisposedObject);
                    global::Module1.delete(pDisposedObject, 32ul);
                }
                else
                {
                    // If there is no hospice and direct destruction is not allowed, the native
                    // vertex is neither transferred nor deleted; only the field is cleared.
                    var h = global::Module1.ThisDll_getHospice();
                    if (h != null)
                    /* This is the expected case (when the managed instance may have been finalized before the unmanaged object).
                       Having a hospice indicates that the calling app supports it. However, this code has to be built into the proxy
                       in order to be supported, so the library version alone is not enough to know if it would be safe to call without the hospice. */
                    {
                        var pDiscardedObjectsHospice = global::Module1.Hospicable_getDiscardedObjectsHospice((global::Hospicable*) h);
                        pUnmanagedObject = m_pOwnedObject;
                        global::Module1.DiscardedObjectsHospice_transferSlabShapeVertex(pDiscardedObjectsHospice, pUnmanagedObject);
                    }
                    else if (global::Module1.ThisDll_isOkToDirectlyDestroyOwnedUnmanagedObjects())
                    /* In this case, the app apparently doesn't have a hospice: the more fragile behavior is done to maintain backwards compatibility,
                       which is only safe if the managed instance goes out of scope normally, in reverse construction order relative to any
                       timed callbacks and the main thread itself. Otherwise, it's possible for the native object to be destroyed without notifying
                       the managed instance, causing the managed instance to dangle. */
                    {
                        pUnmanagedObject = m_pOwnedObject;
                        pObjectToDelete = pUnmanagedObject;
                        if (pObjectToDelete != null)
                        {
                            global::Module1.SlabShapeVertex_NullOutSlabShapeRefInRevitDb(pObjectToDelete);
                            global::Module1.delete(pObjectToDelete, 32ul);
                        }
                    }
                }
                m_pOwnedObject = default;
            }
        }

        /// <summary>
        /// An owned object counts as valid without consulting the weak reference.
        /// </summary>
        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                global::SlabShapeVertex* pUnmanagedObject = m_pOwnedObject;
                bool tempRetVal;
                if (pUnmanagedObject != null)
                {
                    tempRetVal = true;
                }
                else
                {
                    tempRetVal = m_wpRefObject.isValid();
                }
                GC.KeepAlive(this);
                return tempRetVal;
            }
        }

        /// <summary>
        /// Helper method to extract the native object from the managed wrapper and ensure it is valid.
        /// </summary>
        protected global::SlabShapeVertex* getValidObject()
        {
            global::SlabShapeVertex* pObject;
            global::SlabShapeVertex* pOwnedObject = m_pOwnedObject;
            if (pOwnedObject != null)
            {
                pObject = pOwnedObject;
            }
            else
            {
                pObject = m_wpRefObject.getValidPtr();
            }
            // Turns a null into InvalidObjectExceptionProxy, so callers never receive a null
            // native pointer.
            if (pObject == null)
            {
                throw new Exceptions.InvalidObjectExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\gensrc\\APISlabShapeVertexProxy.cpp", 151, "Autodesk::Revit::Proxy::DB::SlabShapeVertexProxy::getValidObject"), "Cannot access disposed object of type SlabShapeVertex.");
            }

            // Holds this proxy until the pointer is read, so its finalizer cannot release the
            // owned vertex first.
            GC.KeepAlive(this);
            return pObject;
        }

        /// <summary>
        /// Gets the underlying native object for this proxy, including any pointer casts required.
        /// </summary>
        internal global::SlabShapeVertex* getNativeObjectAsSlabShapeVertex()
        {
            return getValidObject();
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    // Disposed in finally, so the weak link is released even if freeing the native
                    // vertex throws.
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                // The weak reference is left to its own finalizer, which may already have run.
                ReleaseUnmanagedResources(false);
            }
        }

        /// <summary>
        /// Disposes this proxy.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
