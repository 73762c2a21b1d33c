/*
 * Gives managed code a native BendingDetailCustomFieldProperties object that is either owned, held
 * in m_pOwnedObject, or borrowed, reached through the BendingDetailWeakPointer in m_wpRefObject.
 * IsValidObject and getValidObject check the owned pointer first and fall back to the weak link.
 * Release runs Module1.oiu and then deletes the 168-byte object on disposal. On finalization it
 * passes the object to Module1.kbb, or deletes it when Module1.ojq allows. Only explicit disposal
 * also disposes the weak link.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System;
    using System.Runtime.InteropServices;

    internal class BendingDetailCustomFieldPropertiesProxy : ICustomFieldPropertiesBase, IDisposable
    {
        /// <summary>
        /// Consulted only while m_pOwnedObject is null; a proxy that holds an owned object never
        /// reads the link.
        /// </summary>
        protected readonly Autodesk.Revit.BendingDetailWeakPointer m_wpRefObject;
        /// <summary>
        /// Non-null means this proxy frees the object; it is set to null once released.
        /// </summary>
        protected unsafe BendingDetailCustomFieldProperties* m_pOwnedObject;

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
            BendingDetailCustomFieldProperties* pOwnedObject = this.m_pOwnedObject;
            if (pOwnedObject != null) {
                if (disposing) {
                    // Module1.oiu runs on the object before its 168-byte delete, on both paths in
                    // this method that free it.
                    BendingDetailCustomFieldProperties* disposedObject = pOwnedObject;
                    global::Module1.oiu(disposedObject);
                    global::Module1.delete(disposedObject, 168ul);
                }
                else if (global::Module1.ojr() != null) {
                    DiscardedObjectsHospice* pDiscardedObjectsHospice = global::Module1.mdq(global::Module1.ojr());
                    pOwnedObject = this.m_pOwnedObject;
                    global::Module1.kbb(pDiscardedObjectsHospice, pOwnedObject);
                }
                else if (global::Module1.ojq()) {
                    pOwnedObject = this.m_pOwnedObject;
                    if (pOwnedObject != null) {
                        global::Module1.oiu(pOwnedObject);
                        global::Module1.delete(pOwnedObject, 168ul);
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
                // An owned object counts as valid without a native call; a borrowed one is valid
                // only while its weak link still resolves.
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

        protected unsafe BendingDetailCustomFieldProperties* getValidObject()
        {
            BendingDetailCustomFieldProperties* ownedObject = this.m_pOwnedObject;
            BendingDetailCustomFieldProperties* validObject;
            if (ownedObject != null) {
                validObject = ownedObject;
            }
            else {
                // For a borrowed object, the weak link's getValidPtr runs its own validation of
                // the link and target before the null test below.
                validObject = this.m_wpRefObject.getValidPtr();
            }
            // Throwing here instead of returning null means
            // getNativeObjectAsBendingDetailCustomFieldProperties either yields a non-null pointer
            // or raises InvalidObjectExceptionProxy.
            if (validObject == null) {
                var _pFunctionId = new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIBendingDetailCustomFieldPropertiesProxy.cpp", 1098, "Autodesk::Revit::Proxy::DB::Structure::BendingDetailCustomFieldPropertiesProxy::getValidObject");
                throw new global::Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(_pFunctionId, "Cannot access disposed object of type BendingDetailCustomFieldProperties.");
            }
            GC.KeepAlive(this);
            return validObject;
        }

        internal unsafe BendingDetailCustomFieldProperties* getNativeObjectAsBendingDetailCustomFieldProperties()
        {
            return this.getValidObject();
        }

        /// <summary>
        ///      Explicit dispose
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                // The finally block disposes the weak link even if releasing the owned object
                // throws.
                try {
                    this.ReleaseUnmanagedResources(true);
                }
                finally {
                    ((IDisposable)this.m_wpRefObject).Dispose();
                }
            }
            else {
                // Finalization releases only the owned object; m_wpRefObject is not disposed on
                // this path.
                this.ReleaseUnmanagedResources(false);
            }
        }

        ~BendingDetailCustomFieldPropertiesProxy()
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
