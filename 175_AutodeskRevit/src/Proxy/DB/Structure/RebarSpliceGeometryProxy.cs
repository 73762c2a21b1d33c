/*
 * Owns a native RebarSpliceGeometry, either wrapping an existing pointer or getting a new one from
 * Module1.jfs for a splice origin and normal. Unlike the weak-handle proxies it has no borrowed
 * mode, so getValidObject only checks that the owned pointer is still set. Release goes through
 * Module1.mwr and then Module1.mhy on explicit disposal. On the finalizer path it goes through
 * Module1.kmf when Module1.ojr is non-null, or through the same two calls when Module1.ojq is
 * true, and the pointer is cleared afterwards.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;



namespace Autodesk.Revit.Proxy.DB.Structure
{
    internal class RebarSpliceGeometryProxy : IDisposable
    {
        protected unsafe global::RebarSpliceGeometry* m_pOwnedObject;

        /// <summary>
        /// The field is assigned before the null check, so a null argument throws
        /// ArgumentNullExceptionProxy with the field already null, and the finalizer then finds
        /// nothing to release.
        /// </summary>
        internal unsafe RebarSpliceGeometryProxy(global::RebarSpliceGeometry* @object) {
          m_pOwnedObject = @object;
          if (@object == null) throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarSpliceGeometryProxy.cpp", 24, "Autodesk::Revit::Proxy::DB::Structure::RebarSpliceGeometryProxy::RebarSpliceGeometryProxy"), "object");
        }

        internal unsafe RebarSpliceGeometryProxy(XYZProxy spliceOrigin, XYZProxy spliceNormal) {
          // If Module1.jfs returns null, the proxy starts out disposed: getValidObject throws and
          // release does nothing.
          m_pOwnedObject = Module1.jfs(spliceOrigin, spliceNormal);
          GC.KeepAlive(this);
        }

        internal unsafe virtual void ReleaseUnmanagedResources([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
          global::RebarSpliceGeometry* revitObjectPtr = m_pOwnedObject;
          if (revitObjectPtr != null)
          {
            if (disposing)
            {
              var objectToDelete = revitObjectPtr;
              Module1.mwr(objectToDelete);
              Module1.mhy(objectToDelete);
            }
            else
            {
              if (Module1.ojr() != null)
              {
                var hospice = Module1.mdq(Module1.ojr());
                revitObjectPtr = m_pOwnedObject;
                Module1.kmf(hospice, revitObjectPtr);
              }
              else if (Module1.ojq())
              {
                revitObjectPtr = m_pOwnedObject;
                var objectToDelete = revitObjectPtr;
                if (objectToDelete != null)
                {
                  Module1.mwr(objectToDelete);
                  Module1.mhy(objectToDelete);
                }

              }
            }
            // Cleared on every branch once the pointer was non-null, so a second Dispose finds
            // null and does nothing.
            m_pOwnedObject = null;
          }
        }

        ~RebarSpliceGeometryProxy()
        {
            Dispose(false);
        }

        protected unsafe global::RebarSpliceGeometry* getValidObject()
        {
          var localPtr = m_pOwnedObject;
          if (localPtr == null) throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarSpliceGeometryProxy.cpp", 155, "Autodesk::Revit::Proxy::DB::Structure::RebarSpliceGeometryProxy::getValidObject"), "Cannot access disposed object of type RebarSpliceGeometry.");
          return localPtr;
        }

        internal unsafe global::RebarSpliceGeometry* getNativeObjectAsRebarSpliceGeometry() {
          return getValidObject();
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseUnmanagedResources(true);
            }
            else
            {
                ReleaseUnmanagedResources(false);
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
