/*
 * Wraps a native BarTypeDiameterOptions object that this proxy owns. Both constructors obtain it
 * from Module1.ixs, one with a RebarBarTypeProxy and one without. getValidObject hands the raw
 * pointer to callers until release clears it, and throws afterwards. Explicit disposal deletes the
 * object at once. On finalization it is passed to Module1.kfp, or deleted, depending on what
 * Module1.ojr and Module1.ojq return.
 */
namespace Autodesk.Revit.Proxy.DB
{
    using System;
    using System.Runtime.InteropServices;

    internal class BarTypeDiameterOptionsProxy : IDisposable
    {
        protected unsafe BarTypeDiameterOptions* m_pOwnedObject;
        internal unsafe BarTypeDiameterOptionsProxy(Autodesk.Revit.Proxy.DB.Structure.RebarBarTypeProxy barType)
        {
            // Keeps this proxy reachable until the pointer from Module1.ixs has been stored.
            this.m_pOwnedObject = global::Module1.ixs(barType);
            GC.KeepAlive(this);
        }

        internal unsafe BarTypeDiameterOptionsProxy()
        {
            this.m_pOwnedObject = global::Module1.ixs();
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
            // The pointer is cleared at the end, so a second call finds null and does nothing.
            BarTypeDiameterOptions* pOwnedObject = this.m_pOwnedObject;
            if (pOwnedObject != null) {
                if (disposing) {
                    // On explicit disposal the 40-byte object is deleted right away on the calling
                    // thread.
                    global::Module1.delete(pOwnedObject, 40ul);
                }
                else if (global::Module1.ojr() != null) {
                    global::Module1.kfp(global::Module1.mdq(global::Module1.ojr()), this.m_pOwnedObject);
                }
                else if (global::Module1.ojq()) {
                    global::Module1.delete(m_pOwnedObject, 40ul);
                }
                this.m_pOwnedObject = null;
            }
        }

        protected unsafe BarTypeDiameterOptions* getValidObject()
        {
            BarTypeDiameterOptions* pOwnedObject = this.m_pOwnedObject;
            // A null pointer, as left by release, makes access throw InvalidObjectExceptionProxy,
            // so callers never receive null.
            if (pOwnedObject == null) {
                var _pFunctionId = new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarBarTypeProxy.cpp", 283, "Autodesk::Revit::Proxy::DB::BarTypeDiameterOptionsProxy::getValidObject");
                throw new global::Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(_pFunctionId, "Cannot access disposed object of type BarTypeDiameterOptions.");
            }
            return pOwnedObject;
        }

        internal unsafe BarTypeDiameterOptions* getNativeObjectAsBarTypeDiameterOptions()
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

        ~BarTypeDiameterOptionsProxy()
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
