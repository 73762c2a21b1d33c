/*
 * Gives managed code a native FabricWireItem that is either owned, held in m_pOwnedObject, or
 * borrowed, reached through a FabricWireWeakPointer. IsValidObject and getValidObject check the
 * owned pointer first and fall back to the weak link. An owned item is released with Module1.ocw
 * and Module1.mhl on disposal. On finalization it is handed to Module1.keg, or released the same
 * way when Module1.ojq allows. Explicit disposal also frees the weak link.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    ///    Represents the properties for a given fabric wire item.
    /// </summary>
    internal class FabricWireItemProxy : IDisposable
    {
        /// <summary>
        /// Created in every constructor call, even for an owned item, so Dispose(true) can always
        /// dispose it without a null check.
        /// </summary>
        protected readonly Autodesk.Revit.FabricWireWeakPointer m_wpRefObject;
        /// <summary>
        /// Set only when the constructor is told owned is true; it is cleared once the item is
        /// released.
        /// </summary>
        protected unsafe FabricWireItem* m_pOwnedObject;
        /// <summary>
        /// An owned object is freed by this proxy; a borrowed one is reached only through the weak link.
        /// </summary>
        internal unsafe FabricWireItemProxy(global::FabricWireItem* @object, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
        {
            m_wpRefObject = new Autodesk.Revit.FabricWireWeakPointer();
            // For example, new FabricWireItemProxy(p, false) leaves m_pOwnedObject null and binds
            // the link to p. Disposing that proxy then frees only the link, and this code never
            // releases p.
            if (owned) m_pOwnedObject = @object;
            else m_wpRefObject.assign(@object);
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
            FabricWireItem* pOwnedObject = this.m_pOwnedObject;
            if (pOwnedObject != null) {
                if (disposing) {
                    FabricWireItem* disposedObject = pOwnedObject;
                    // Module1.ocw runs on the item before Module1.mhl, on both paths in this
                    // method that release it.
                    global::Module1.ocw(disposedObject);
                    global::Module1.mhl(disposedObject);
                }
                else if (global::Module1.ojr() != null) {
                    DiscardedObjectsHospice* pDiscardedObjectsHospice = global::Module1.mdq(global::Module1.ojr());
                    pOwnedObject = this.m_pOwnedObject;
                    global::Module1.keg(pDiscardedObjectsHospice, pOwnedObject);
                }
                else if (global::Module1.ojq()) {
                    pOwnedObject = this.m_pOwnedObject;
                    if (pOwnedObject != null) {
                        global::Module1.ocw(pOwnedObject);
                        global::Module1.mhl(pOwnedObject);
                    }
                }
                this.m_pOwnedObject = null;
            }
        }

        public unsafe bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool valid;
                // An owned item counts as valid without a native call; a borrowed one is valid
                // only while the weak link still resolves.
                if (this.m_pOwnedObject != null) {
                    valid = true;
                }
                else {
                    valid = this.m_wpRefObject.isValid();
                }
                GC.KeepAlive(this);
                return valid;
            }
        }

        protected unsafe FabricWireItem* getValidObject()
        {
            FabricWireItem* ownedObject = this.m_pOwnedObject;
            FabricWireItem* validObject;
            if (ownedObject != null) {
                validObject = ownedObject;
            }
            else {
                // For a borrowed item, getValidPtr validates both the link and its target before
                // the null test below.
                validObject = this.m_wpRefObject.getValidPtr();
            }
            // Throwing instead of returning null means getNativeObjectAsFabricWireItem yields
            // either a non-null pointer or InvalidObjectExceptionProxy.
            if (validObject == null) {
                var _pFunctionId = new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIFabricWireItemProxy.cpp", 237, "Autodesk::Revit::Proxy::DB::Structure::FabricWireItemProxy::getValidObject");
                throw new global::Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(_pFunctionId, "Cannot access disposed object of type FabricWireItem.");
            }
            GC.KeepAlive(this);
            return validObject;
        }

        internal unsafe FabricWireItem* getNativeObjectAsFabricWireItem()
        {
            return this.getValidObject();
        }

        /// <summary>
        ///      Explicit dispose
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                // The finally block disposes the weak link even if releasing the owned item
                // throws.
                try {
                    this.ReleaseUnmanagedResources(true);
                }
                finally {
                    ((IDisposable)this.m_wpRefObject).Dispose();
                }
            }
            else {
                // Finalization releases only the owned item and leaves m_wpRefObject undisposed.
                this.ReleaseUnmanagedResources(false);
            }
        }

        ~FabricWireItemProxy()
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
