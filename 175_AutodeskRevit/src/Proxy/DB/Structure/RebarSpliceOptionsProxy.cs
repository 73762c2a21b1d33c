/*
 * Owns a native RebarSpliceOptions, either wrapping a given pointer or getting a new one from
 * Module1.jfv for a document, splice type id and splice position. There is no weak link, so the
 * object stays reachable exactly until it is released, after which getValidObject throws
 * InvalidObjectExceptionProxy. Dispose(true) releases through Module1.mwk and then Module1.mia and
 * suppresses finalization. The finalizer instead passes the pointer to Module1.kmg when
 * Module1.ojr is non-null, or makes the same two calls when Module1.ojq is true.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;



namespace Autodesk.Revit.Proxy.DB.Structure
{
    internal class RebarSpliceOptionsProxy : IDisposable
    {
        protected unsafe global::RebarSpliceOptions* m_pOwnedObject;

        /// <summary>
        /// A null argument throws ArgumentNullExceptionProxy after the field has been set to that
        /// null, leaving nothing for the finalizer to free.
        /// </summary>
        internal unsafe RebarSpliceOptionsProxy(global::RebarSpliceOptions* @object) {
          m_pOwnedObject = @object;
          if (@object == null) throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarSpliceOptionsProxy.cpp", 28, "Autodesk::Revit::Proxy::DB::Structure::RebarSpliceOptionsProxy::RebarSpliceOptionsProxy"), "object");
        }

        internal unsafe RebarSpliceOptionsProxy(DocumentProxy document, ElementIdProxy spliceTypeId, RebarSplicePositionProxy splicePosition) {
          m_pOwnedObject = Module1.jfv(document, spliceTypeId, splicePosition);
          GC.KeepAlive(this);
        }

        internal unsafe virtual void ReleaseUnmanagedResources([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
          global::RebarSpliceOptions* revitObjectPtr = m_pOwnedObject;
          if (revitObjectPtr != null)
          {
            if (disposing)
            {
              var objectToDelete = revitObjectPtr;
              Module1.mwk(objectToDelete);
              Module1.mia(objectToDelete);
            }
            else
            {
              if (Module1.ojr() != null)
              {
                var hospice = Module1.mdq(Module1.ojr());
                revitObjectPtr = m_pOwnedObject;
                Module1.kmg(hospice, revitObjectPtr);
              }
              else if (Module1.ojq())
              {
                revitObjectPtr = m_pOwnedObject;
                var objectToDelete = revitObjectPtr;
                if (objectToDelete != null)
                {
                  Module1.mwk(objectToDelete);
                  Module1.mia(objectToDelete);
                }

              }
            }
            m_pOwnedObject = null;
          }
        }

        ~RebarSpliceOptionsProxy()
        {
            Dispose(false);
        }

        /// <summary>
        /// Example: after Dispose() the field is null, so any later call that needs the native
        /// options throws here.
        /// </summary>
        protected unsafe global::RebarSpliceOptions* getValidObject()
        {
          var localPtr = m_pOwnedObject;
          if (localPtr == null) throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarSpliceOptionsProxy.cpp", 160, "Autodesk::Revit::Proxy::DB::Structure::RebarSpliceOptionsProxy::getValidObject"), "Cannot access disposed object of type RebarSpliceOptions.");
          return localPtr;
        }

        internal unsafe global::RebarSpliceOptions* getNativeObjectAsRebarSpliceOptions() {
          return getValidObject();
        }

        /// <summary>
        /// There is no weak handle to dispose, so the two branches differ only in the flag passed
        /// to ReleaseUnmanagedResources.
        /// </summary>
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

        /// <summary>
        /// Releases first and then suppresses finalization, since after Dispose the finalizer would
        /// have nothing left to release.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
