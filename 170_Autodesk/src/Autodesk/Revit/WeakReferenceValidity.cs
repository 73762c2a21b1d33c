/*
 * These are validity checks for the native weak references behind the slab shape and analytical
 * cell proxies. A reference counts as valid while its weak pointer exists and ProxyLink_get still
 * returns a native object through it.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit
{
    internal unsafe partial class CellWeakReference
    {
        /// <summary>
        /// The &amp;&amp; stops at a null weak pointer, so ProxyLink_get only runs on a bound link.
        /// U1 marshals the result as a one-byte bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool isValid() => m_weakPtr != null && global::Module1.ProxyLink_get((global::ProxyLink*) m_weakPtr) != null;

        internal global::AnalyticalPropertiesCell* getValidPtr()
        {
            global::Module1.validateManagedInstance(m_weakPtr);
            // The link's target is read and cast to the cell type between the managed check and
            // the native check.
            global::AnalyticalPropertiesCell* pObject = (global::AnalyticalPropertiesCell*) global::Module1.ProxyLink_get((global::ProxyLink*) m_weakPtr);
            global::Module1.validateNativeInstance(pObject);
            // This keeps the reference reachable until the native calls finish, so its finalizer
            // cannot delete the weak pointer while they are still running.
            GC.KeepAlive(this);
            return pObject;
        }
    }

    internal unsafe partial class CreaseWeakReference
    {
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool isValid() => m_weakPtr != null && global::Module1.ProxyLink_get((global::ProxyLink*) m_weakPtr) != null;
    }

    internal unsafe partial class EditorWeakReference
    {
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool isValid() => m_weakPtr != null && global::Module1.ProxyLink_get((global::ProxyLink*) m_weakPtr) != null;
    }

    internal unsafe partial class VertexWeakReference
    {
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool isValid() => m_weakPtr != null && global::Module1.ProxyLink_get((global::ProxyLink*) m_weakPtr) != null;
    }
}
