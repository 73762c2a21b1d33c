/*
 * Proxies of the native slab shape editor, crease, vertex and profile roof. Each constructor
 * either takes over the native pointer or only binds a weak reference to it. The getters that call
 * into Module1 read their result into a local and keep the proxy alive until the native call
 * returns. The wall placement bridge creator registers itself in the shared map of bridge creators
 * when create runs.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB
{
    internal unsafe partial class SlabShapeEditorProxy
    {
        /// <summary>
        /// With owned the proxy keeps the native editor and frees it on dispose; otherwise it only
        /// holds a weak link to it.
        /// </summary>
        internal SlabShapeEditorProxy(global::SlabShapeEditor* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
        {
            // The weak reference is created in both branches, so m_wpRefObject is never null after
            // construction; only the non-owning branch binds it to the object.
            m_wpRefObject = new Autodesk.Revit.EditorWeakReference();
            if (owned)
            {
                // When the proxy owns the editor, it keeps the pointer as m_pOwnedObject and
                // leaves the weak reference unbound.
                m_pOwnedObject = @object;
            }
            else
            {
                m_wpRefObject.assign(@object);
            }
        }

        /// <summary>
        /// The crease's curve, or null when the editor has none for that id.
        /// </summary>
        internal CurveProxy getCreaseCurve(int creaseId)
        {
            void* pCurve = global::Module1.SlabShapeEditor_getCreaseCurve(getNativeObjectAsSSE(), creaseId);
            // This keeps the proxy reachable until the native call has returned, so its finalizer
            // cannot release the editor while the call still uses it.
            GC.KeepAlive(this);
            // A non-null curve is wrapped with owned set to true, so the new CurveProxy takes the
            // native curve over.
            return pCurve == null ? null : new CurveProxy(pCurve, true);
        }
    }

    internal unsafe partial class SlabShapeCreaseProxy
    {
        internal SlabShapeCreaseProxy(global::SlabShapeCrease* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
        {
            // The crease uses the same owned or weak split as the editor's constructor, with a
            // crease weak reference.
            m_wpRefObject = new Autodesk.Revit.CreaseWeakReference();
            if (owned)
            {
                m_pOwnedObject = @object;
            }
            else
            {
                m_wpRefObject.assign(@object);
            }
        }

        internal int CreaseId
        {
            get
            {
                // The id goes into a local first so that GC.KeepAlive runs after the native call
                // and before the return.
                var tempRetVal = global::Module1.SlabShapeCrease_getId(getNativeObjectAsSlabShapeCrease());
                GC.KeepAlive(this);
                return tempRetVal;
            }
        }

        /// <summary>
        /// The editor the crease belongs to, viewed without taking it over.
        /// </summary>
        internal SlabShapeEditorProxy Editor
        {
            get
            {
                SlabShapeEditorProxy tempRetVal = null;
                // tempRetVal starts as null and is filled through the ref parameter. The getter
                // returns whatever SlabShapeEditorFromNative leaves in it.
                global::Module1.SlabShapeEditorFromNative(global::Module1.SlabShapeCrease_getEditor(getNativeObjectAsSlabShapeCrease()), ref tempRetVal);
                GC.KeepAlive(this);
                return tempRetVal;
            }
        }
    }

    internal unsafe partial class SlabShapeVertexProxy
    {
        internal SlabShapeVertexProxy(global::SlabShapeVertex* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
        {
            // The vertex uses the same owned or weak split, with a vertex weak reference.
            m_wpRefObject = new Autodesk.Revit.VertexWeakReference();
            if (owned)
            {
                m_pOwnedObject = @object;
            }
            else
            {
                m_wpRefObject.assign(@object);
            }
        }

        internal int VertexId
        {
            get
            {
                var tempRetVal = global::Module1.SlabShapeVertex_getId(getNativeObjectAsSlabShapeVertex());
                GC.KeepAlive(this);
                return tempRetVal;
            }
        }
    }

    internal unsafe partial class FootPrintRoofProxy
    {
        private global::ProfileRoof* getFootPrintRoof()
        {
            // The element's native pointer is cast straight to ProfileRoof, so callers rely on the
            // element being one.
            return (global::ProfileRoof*) getNativeObjectAsElement();
        }
    }

    /// <summary>
    /// Registers the bridge creator for IWallPlacementPostProcessingServerBase in the shared map.
    /// </summary>
    internal class IWallPlacementPostProcessingServerBridgeCreator : InterfaceBridgeCreator
    {
        /// <summary>
        /// The static field holds the instance that create makes, which keeps the registered
        /// creator reachable.
        /// </summary>
        static IWallPlacementPostProcessingServerBridgeCreator s_bridgeCreator;

        public static void create()
        {
            s_bridgeCreator = new IWallPlacementPostProcessingServerBridgeCreator();
        }

        private IWallPlacementPostProcessingServerBridgeCreator()
        {
            // Registration happens in the private constructor, so create is the only way to
            // register, and each call registers its new instance under the interface type.
            MapOfBridgeCreators.add(typeof(IWallPlacementPostProcessingServerBase), this);
        }
    }
}
