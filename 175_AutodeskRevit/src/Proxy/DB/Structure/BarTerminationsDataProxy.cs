/*
 * Owns a native BarTerminationsData object. The object is either passed in as a non-null pointer
 * or built by Module1.isd from a DocumentProxy. getValidObject and
 * getNativeObjectAsBarTerminationsData return the pointer until release clears it, and throw
 * afterwards. Explicit disposal deletes the 80-byte object at once. Finalization hands it to
 * Module1.kaw when Module1.ojr returns non-null, or otherwise deletes it only when Module1.ojq
 * returns true.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System;
    using System.Runtime.InteropServices;

    internal class BarTerminationsDataProxy : IDisposable
    {
        protected unsafe BarTerminationsData* m_pOwnedObject;
        internal unsafe BarTerminationsDataProxy(BarTerminationsData* @object)
        {
            // The pointer is stored before the null check, so a null argument leaves the field
            // null and the constructor throws ArgumentNullExceptionProxy naming "object". Once the
            // constructor returns, this proxy deletes the passed object on release.
            this.m_pOwnedObject = @object;
            if (@object == null) {
                var _pFunctionId = new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIBarTerminationsDataProxy.cpp", 32, "Autodesk::Revit::Proxy::DB::Structure::BarTerminationsDataProxy::BarTerminationsDataProxy");
                throw new global::Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(_pFunctionId, "object");
            }
        }

        internal unsafe BarTerminationsDataProxy(DocumentProxy document)
        {
            // This constructor has no null check: if Module1.isd returns null, construction
            // succeeds and the first getValidObject call throws.
            this.m_pOwnedObject = global::Module1.isd(document);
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
            BarTerminationsData* pOwnedObject = this.m_pOwnedObject;
            // Null means already released, so repeated calls, or finalization after Dispose, do
            // nothing.
            if (pOwnedObject != null) {
                if (disposing) {
                    // Explicit disposal deletes the object immediately, using 80 as the allocation
                    // size.
                    global::Module1.delete(pOwnedObject, 80ul);
                }
                else if (global::Module1.ojr() != null) {
                    // On the finalizer path, the object goes to Module1.kaw with Module1.mdq of
                    // the Module1.ojr result rather than being deleted here.
                    global::Module1.kaw(global::Module1.mdq(global::Module1.ojr()), this.m_pOwnedObject);
                }
                else if (global::Module1.ojq()) {
                    // Reached only when Module1.ojr is null; without a true Module1.ojq result, no
                    // call is made for the object.
                    global::Module1.delete(m_pOwnedObject, 80ul);
                }
                // Cleared on every path, so getValidObject throws from here on.
                this.m_pOwnedObject = null;
            }
        }

        protected unsafe BarTerminationsData* getValidObject()
        {
            BarTerminationsData* pOwnedObject = this.m_pOwnedObject;
            // A released or never-created object throws InvalidObjectExceptionProxy instead of
            // returning null.
            if (pOwnedObject == null) {
                var _pFunctionId = new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIBarTerminationsDataProxy.cpp", 481, "Autodesk::Revit::Proxy::DB::Structure::BarTerminationsDataProxy::getValidObject");
                throw new global::Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(_pFunctionId, "Cannot access disposed object of type BarTerminationsData.");
            }
            return pOwnedObject;
        }

        internal unsafe BarTerminationsData* getNativeObjectAsBarTerminationsData()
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

        ~BarTerminationsDataProxy()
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
