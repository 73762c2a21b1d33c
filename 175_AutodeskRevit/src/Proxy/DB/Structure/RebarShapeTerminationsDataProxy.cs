/*
 * Owns a native RebarShapeTerminationsData object. The object is either passed in as a non-null
 * pointer or built by Module1.jfn from a DocumentProxy. getValidObject and
 * getNativeObjectAsRebarShapeTerminationsData return the pointer until release clears it, and
 * throw afterwards. Explicit disposal deletes the 64-byte object at once. Finalization hands it to
 * Module1.kma when Module1.ojr returns non-null, or otherwise deletes it only when Module1.ojq
 * returns true.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System;
    using System.Runtime.InteropServices;

    internal class RebarShapeTerminationsDataProxy : IDisposable
    {
        protected unsafe RebarShapeTerminationsData* m_pOwnedObject;
        internal unsafe RebarShapeTerminationsDataProxy(RebarShapeTerminationsData* @object)
        {
            // The pointer is stored before the null check, so a null argument leaves the field
            // null and throws ArgumentNullExceptionProxy naming "object". Once the constructor
            // returns, this proxy deletes the passed object on release.
            this.m_pOwnedObject = @object;
            if (@object == null) {
                var _pFunctionId = new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarShapeTerminationsDataProxy.cpp", 29, "Autodesk::Revit::Proxy::DB::Structure::RebarShapeTerminationsDataProxy::RebarShapeTerminationsDataProxy");
                throw new global::Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(_pFunctionId, "object");
            }
        }

        internal unsafe RebarShapeTerminationsDataProxy(DocumentProxy document)
        {
            // No null check follows: if Module1.jfn returns null, construction succeeds and the
            // first getValidObject call throws.
            this.m_pOwnedObject = global::Module1.jfn(document);
            GC.KeepAlive(this);
        }

        private void WrapperFinalizer()
        {
            this.ReleaseUnmanagedResources(true);
        }

        private void WrapperDestructor()
        {
            this.ReleaseUnmanagedResources(false);
        }

        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            RebarShapeTerminationsData* pOwnedObject = this.m_pOwnedObject;
            // Null means already released, so repeated calls, or finalization after Dispose, do
            // nothing.
            if (pOwnedObject != null) {
                if (disposing) {
                    // Explicit disposal deletes the object immediately, using 64 as the allocation
                    // size.
                    global::Module1.delete(pOwnedObject, 64ul);
                }
                else if (global::Module1.ojr() != null) {
                    // On the finalizer path, the object goes to Module1.kma with Module1.mdq of
                    // the Module1.ojr result rather than being deleted here.
                    global::Module1.kma(global::Module1.mdq(global::Module1.ojr()), this.m_pOwnedObject);
                }
                else if (global::Module1.ojq()) {
                    // Reached only when Module1.ojr is null; without a true Module1.ojq result,
                    // nothing is called for the object.
                    global::Module1.delete(m_pOwnedObject, 64ul);
                }
                // Cleared on every path, so getValidObject throws from here on.
                this.m_pOwnedObject = null;
            }
        }

        protected unsafe RebarShapeTerminationsData* getValidObject()
        {
            RebarShapeTerminationsData* pOwnedObject = this.m_pOwnedObject;
            // A released or never-created object throws InvalidObjectExceptionProxy, so callers
            // never receive null.
            if (pOwnedObject == null) {
                var _pFunctionId = new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarShapeTerminationsDataProxy.cpp", 456, "Autodesk::Revit::Proxy::DB::Structure::RebarShapeTerminationsDataProxy::getValidObject");
                throw new global::Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(_pFunctionId, "Cannot access disposed object of type RebarShapeTerminationsData.");
            }
            return pOwnedObject;
        }

        internal unsafe RebarShapeTerminationsData* getNativeObjectAsRebarShapeTerminationsData()
        {
            return this.getValidObject();
        }

        /// <summary>
        ///      Explicit dispose
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                this.ReleaseUnmanagedResources(true);
            }
            else {
                this.ReleaseUnmanagedResources(false);
            }
        }

        ~RebarShapeTerminationsDataProxy()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
