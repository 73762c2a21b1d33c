using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
namespace Autodesk.Revit.Proxy.DB
{
    /// <summary>
    /// Declares no finalizer of its own, so finalization releases the native cell only through a
    /// call to Dispose(false).
    /// </summary>
    internal unsafe class ThermalPropertiesProxy: APIObjectProxy
    {
        protected readonly Autodesk.Revit.CellWeakReference m_wpRefObject;
        /// <summary>
        /// When non-null, this proxy owns the native cell, and this field takes precedence over the
        /// weak reference in every lookup.
        /// </summary>
        protected global::AnalyticalPropertiesCell* m_pOwnedObject;

        /// <summary>
        /// Acts at most once per owned object: the field is reset afterwards, so later calls find
        /// null and do nothing.
        /// </summary>
        internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::AnalyticalPropertiesCell* pUnmanagedObject = m_pOwnedObject;
            if (pUnmanagedObject != null)
            {
                global::AnalyticalPropertiesCell* pObjectToDelete;
                if (disposing)
                {
                    pObjectToDelete = pUnmanagedObject;
                    global::AnalyticalPropertiesCell* pDisposedObject = pObjectToDelete;
                    // Must stay ahead of operator_delete, which frees the cell this call is given.
                    global::Module1.AnalyticalPropertiesCell_NullOutCellRefInRevitDb(pDisposedObject);
                    global::Module1.operator_delete(pDisposedObject);
                }
                else
                {
                    // If there is no hospice and direct destruction is not allowed, the native
                    // cell is neither transferred nor deleted; only the field is cleared.
                    var h = global::Module1.ThisDll_getHospice();
                    if (h != null)
                    /* This is the expected case (when the managed instance may have been finalized before the unmanaged object).
                       Having a hospice indicates that the calling app supports it. However, this code has to be built into the proxy
                       in order to be supported, so the library version alone is not enough to know if it would be safe to call without the hospice. */
                    {
                        var pDiscardedObjectsHospice = global::Module1.Hospicable_getDiscardedObjectsHospice((global::Hospicable*) h);
                        pUnmanagedObject = m_pOwnedObject;
                        global::Module1.DiscardedObjectsHospice_transferAnalyticalPropertiesCell(pDiscardedObjectsHospice, pUnmanagedObject);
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
                            global::Module1.AnalyticalPropertiesCell_NullOutCellRefInRevitDb(pObjectToDelete);
                            global::Module1.operator_delete(pObjectToDelete);
                        }
                    }
                }
                m_pOwnedObject = default;
            }
        }

        /// <summary>
        /// An owned cell counts as valid without consulting the weak reference.
        /// </summary>
        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                global::AnalyticalPropertiesCell* pUnmanagedObject = m_pOwnedObject;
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
        protected global::AnalyticalPropertiesCell* getValidObject()
        {
            global::AnalyticalPropertiesCell* pObject;
            global::AnalyticalPropertiesCell* pOwnedObject = m_pOwnedObject;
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
                throw new Exceptions.InvalidObjectExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\gensrc\\APIAnalyticalPropertiesCellProxy.cpp", 195, "Autodesk::Revit::Proxy::DB::ThermalPropertiesProxy::getValidObject"), "Cannot access disposed object of type AnalyticalPropertiesCell.");
            }

            GC.KeepAlive(this);
            return pObject;
        }

        /// <summary>
        /// Gets the underlying native object for this proxy, including any pointer casts required.
        /// </summary>
        internal global::AnalyticalPropertiesCell* getNativeObjectAsAnalyticalPropertiesCell()
        {
            return getValidObject();
        }

        /// <summary>
        /// Releases in order: owned cell, then base state, then weak reference. Each later step
        /// sits in finally, so one throw does not skip the rest.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        m_wpRefObject.Dispose();
                    }
                }
            }
            else
            {
                // On finalization the weak reference is left to its own finalizer, but the base
                // still gets Dispose(false).
                try
                {
                    ReleaseUnmanagedResources(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
