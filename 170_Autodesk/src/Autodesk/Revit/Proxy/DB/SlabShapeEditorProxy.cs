/*
 * Wraps a native SlabShapeEditor that is either owned by the proxy (m_pOwnedObject) or reached
 * through a weak reference. Every operation goes through getNativeObjectAsSSE, then
 * getValidObject, which prefers the owned pointer and throws once neither source yields an object.
 * The modify and reset methods check their inputs in a fixed order before calling the native
 * editor, and they treat any non-zero status as failure. Release depends on context: explicit
 * Dispose deletes an owned editor directly, while finalization hands it to a hospice when one
 * exists.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
namespace Autodesk.Revit.Proxy.DB
{
    internal unsafe partial class SlabShapeEditorProxy: IDisposable
    {
        /// <summary>
        /// Used only when m_pOwnedObject is null; it is disposed on the explicit Dispose path, not
        /// the finalizer path.
        /// </summary>
        protected readonly Autodesk.Revit.EditorWeakReference m_wpRefObject;
        /// <summary>
        /// Non-null means this proxy destroys the editor; it is reset to default after release, so
        /// a second release does nothing.
        /// </summary>
        protected global::SlabShapeEditor* m_pOwnedObject;

        /// <summary>
        /// Passes false, so an owned editor takes the hospice branch rather than direct deletion.
        /// </summary>
        ~SlabShapeEditorProxy()
        {
            Dispose(false);
        }

        /// <summary>
        /// Does nothing for non-owning proxies, because it only acts when an owned pointer is
        /// present.
        /// </summary>
        internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::SlabShapeEditor* pUnmanagedObject = m_pOwnedObject;
            if (pUnmanagedObject != null)
            {
                global::SlabShapeEditor* pObjectToDelete;
                if (disposing)
                {
                    pObjectToDelete = pUnmanagedObject;
                    global::SlabShapeEditor* pDisposedObject = pObjectToDelete;
                    // The reference in the database is nulled while the editor still exists, and
                    // only then are its 48 bytes freed.
                    global::Module1.SlabShapeEditor_NullOutSlabShapeRefInRevitDb(pDisposedObject);
                    global::Module1.delete(pDisposedObject, 48ul);
                }
                else
                {
                    // The finalizer may run on another thread in any order, so deletion is handed
                    // off when a hospice is available.
                    var h = global::Module1.ThisDll_getHospice();
                    if (h != null)
                    /* This is the expected case (when the managed instance may have been finalized before the unmanaged object).
                       Having a hospice indicates that the calling app supports it. However, this code has to be built into the proxy
                       in order to be supported, so the library version alone is not enough to know if it would be safe to call without the hospice. */
                    {
                        var pDiscardedObjectsHospice = global::Module1.Hospicable_getDiscardedObjectsHospice((global::Hospicable*) h);
                        pUnmanagedObject = m_pOwnedObject;
                        // Ownership passes to the hospice; this proxy does not delete the editor
                        // on this path.
                        global::Module1.DiscardedObjectsHospice_transferSSE(pDiscardedObjectsHospice, pUnmanagedObject);
                    }
                    else if (global::Module1.ThisDll_isOkToDirectlyDestroyOwnedUnmanagedObjects())
                    /* In this case, the app apparently doesn't have a hospice: the more fragile behavior is done to maintain backwards compatibility,
                       which is only safe if the managed instance goes out of scope normally, in reverse construction order relative to any
                       timed callbacks and the main thread itself. Otherwise, it's possible for the native object to be destroyed without notifying
                       the managed instance, causing the managed instance to dangle. */
                    {
                        // Same cleanup order as the disposing branch: null the database reference,
                        // then delete the 48-byte object.
                        pUnmanagedObject = m_pOwnedObject;
                        pObjectToDelete = pUnmanagedObject;
                        if (pObjectToDelete != null)
                        {
                            global::Module1.SlabShapeEditor_NullOutSlabShapeRefInRevitDb(pObjectToDelete);
                            global::Module1.delete(pObjectToDelete, 48ul);
                        }
                    }
                }
                // Cleared on every path through an owned editor, including when neither finalizer
                // branch acted.
                m_pOwnedObject = default;
            }
        }

        /// <summary>
        /// Maps the raw entity type to a vertex kind; for example ENTITY__SEDGE gives Edge. Any
        /// other type, including crease kinds, gives Invalid.
        /// </summary>
        internal SlabShapeVertexTypeProxy getVertexType(int vertexId)
        {
            var eType = global::Module1.SlabShapeEditor_getEntityType(getNativeObjectAsSSE(), vertexId);
            GC.KeepAlive(this);
            switch (eType)
            {
            case global::SlabShapeEditor.EntityType.ENTITY__SCORNER:
                return SlabShapeVertexTypeProxy.Corner;
            case global::SlabShapeEditor.EntityType.ENTITY__SEDGE:
                return SlabShapeVertexTypeProxy.Edge;
            case global::SlabShapeEditor.EntityType.ENTITY__SFACE:
                return SlabShapeVertexTypeProxy.OnFace;
            default:
                return SlabShapeVertexTypeProxy.Invalid;
            }
        }

        /// <summary>
        /// Maps an entity id to a crease kind; for example ENTITY__SBLINE gives Boundary. Vertex
        /// kinds and unknown types fall through to Invalid.
        /// </summary>
        internal SlabShapeCreaseTypeProxy getCreaseType(int creaseId)
        {
            var eType = global::Module1.SlabShapeEditor_getEntityType(getNativeObjectAsSSE(), creaseId);
            GC.KeepAlive(this);
            switch (eType)
            {
            case global::SlabShapeEditor.EntityType.ENTITY__SCREASE:
                return SlabShapeCreaseTypeProxy.UserDrawn;
            case global::SlabShapeEditor.EntityType.ENTITY__SBLINE:
                return SlabShapeCreaseTypeProxy.Boundary;
            case global::SlabShapeEditor.EntityType.ENTITY__SREGION:
                return SlabShapeCreaseTypeProxy.Region;
            default:
                return SlabShapeCreaseTypeProxy.Invalid;
            }
        }

        internal bool IsEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get 
            {
                // Enabled means not plain, so after ResetSlabShape this returns false.
                var tempRetVal = !global::Module1.SlabShapeEditor_isPlain(getNativeObjectAsSSE());
                GC.KeepAlive(this);
                return tempRetVal;
            }
        }

        internal void Enable()
        {
            // setPlain is called only when the editor is currently plain, so repeated calls change
            // nothing.
            if (global::Module1.SlabShapeEditor_isPlain(getNativeObjectAsSSE()))
            {
                global::Module1.SlabShapeEditor_setPlain(getNativeObjectAsSSE(), false);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Checks run in a fixed order: null crease throws ArgumentNull, a plain editor throws
        /// InvalidOperation, an id of Invalid type throws Argument, and only then is the native
        /// edit applied.
        /// </summary>
        internal void ModifySubElement(SlabShapeCreaseProxy crease, double offset)
        {
            if (null == crease)
            {
                throw new Exceptions.ArgumentNullExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 134, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), "The input crease should not be null!");
            }
            if (global::Module1.SlabShapeEditor_isPlain(getNativeObjectAsSSE()))
            {
                throw new Exceptions.InvalidOperationExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 138, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), string.Empty);
            }
            // A vertex id passed as a crease id maps to Invalid here and is rejected.
            if (SlabShapeCreaseTypeProxy.Invalid == getCreaseType(crease.CreaseId))
            {
                throw new Exceptions.ArgumentExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 142, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), "The input crease is invalid.", string.Empty);
            }
            // Any non-zero status from the native edit is reported as InvalidOperation.
            if (0 != global::Module1.SlabShapeEditor_modifySubElement(getNativeObjectAsSSE(), crease.CreaseId, offset, true))
            {
                throw new Exceptions.InvalidOperationExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 146, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), string.Empty);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same order as the crease overload, but the id is classified with getVertexType, so a
        /// crease id is rejected as invalid.
        /// </summary>
        internal void ModifySubElement(SlabShapeVertexProxy vertex, double offset)
        {
            if (null == vertex)
            {
                throw new Exceptions.ArgumentNullExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 112, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), "The input vertex should not be null.");
            }
            if (global::Module1.SlabShapeEditor_isPlain(getNativeObjectAsSSE()))
            {
                throw new Exceptions.InvalidOperationExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 116, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), string.Empty);
            }
            if (SlabShapeVertexTypeProxy.Invalid == getVertexType(vertex.VertexId))
            {
                throw new Exceptions.ArgumentExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 121, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), "The input vertex is invalid", string.Empty);
            }
            if (0 != global::Module1.SlabShapeEditor_modifySubElement(getNativeObjectAsSSE(), vertex.VertexId, offset, true))
            {
                throw new Exceptions.InvalidOperationExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 126, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), string.Empty);
            }
            GC.KeepAlive(this);
        }

        internal void ResetSlabShape()
        {
            // Setting plain to true discards the shape edits; a non-zero status throws.
            if (0 != global::Module1.SlabShapeEditor_setPlain(getNativeObjectAsSSE(), true))
            {
                throw new Exceptions.InvalidOperationExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 154, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ResetSlabShape"), string.Empty);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the unmapped native type, without the Invalid fallback used by getVertexType and
        /// getCreaseType.
        /// </summary>
        private global::SlabShapeEditor.EntityType getEntityType(int entityId)
        {
            var tempRetVal = global::Module1.SlabShapeEditor_getEntityType(getNativeObjectAsSSE(), entityId);
            GC.KeepAlive(this);
            return tempRetVal;
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                global::SlabShapeEditor* pUnmanagedObject = m_pOwnedObject;
                bool tempRetVal;
                // An owned editor counts as valid without asking the weak reference.
                if (pUnmanagedObject != null)
                {
                    tempRetVal = true;
                }
                else
                {
                    // Non-owning proxies are only as valid as their weak link.
                    tempRetVal = m_wpRefObject.isValid();
                }
                GC.KeepAlive(this);
                return tempRetVal;
            }
        }

        /// <summary>
        /// Helper method to extract the native object from the managed wrapper and ensure it is valid.
        /// </summary>
        protected global::SlabShapeEditor* getValidObject()
        {
            global::SlabShapeEditor* pObject;
            global::SlabShapeEditor* pOwnedObject = m_pOwnedObject;
            // The owned pointer takes precedence; the weak reference is consulted only when
            // nothing is owned.
            if (pOwnedObject != null)
            {
                pObject = pOwnedObject;
            }
            else
            {
                pObject = m_wpRefObject.getValidPtr();
            }
            // After Dispose both sources are cleared, so later calls end here or in the weak
            // reference's own checks.
            if (pObject == null)
            {
                throw new Exceptions.InvalidObjectExceptionProxy(new Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\gensrc\\APISlabShapeEditorProxy.cpp", 194, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::getValidObject"), "Cannot access disposed object of type SSE.");
            }

            // Keeps the proxy alive until the pointer is returned, so the finalizer cannot release
            // the editor early.
            GC.KeepAlive(this);
            return pObject;
        }

        /// <summary>
        /// Gets the underlying native object for this proxy, including any pointer casts required.
        /// </summary>
        internal global::SlabShapeEditor* getNativeObjectAsSSE()
        {
            return getValidObject();
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // This runs first; the weak reference is disposed in finally, so it is freed
                    // even if the release throws.
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                // The finalizer leaves m_wpRefObject alone, because that object has its own
                // finalizer.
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
            // Keeps the instance reachable until suppression is recorded.
            GC.KeepAlive(this);
        }
    }
}
