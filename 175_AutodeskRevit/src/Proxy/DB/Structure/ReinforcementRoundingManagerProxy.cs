/*
 * Base proxy for native ReinforcementRoundingManager objects, used by the fabric and rebar
 * rounding manager proxies. The object is either owned, held in m_pOwnedObject, or borrowed,
 * reached through a ReinforcementRoundingWeakPointer. IsValidObject and getValidObject check the
 * owned pointer first and fall back to the weak link. Explicit disposal calls
 * ReleaseUnmanagedResources(true) and then disposes the weak link; finalization calls only
 * ReleaseUnmanagedResources(false).
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    ///    Base class for all managers of rebar roundings.
    /// </summary>
    internal partial class ReinforcementRoundingManagerProxy : IDisposable
    {
        /// <summary>
        /// Created in the two-argument constructor whether or not the object is owned, so
        /// Dispose(true) can dispose it unconditionally.
        /// </summary>
        protected readonly Autodesk.Revit.ReinforcementRoundingWeakPointer m_wpRefObject;
        /// <summary>
        /// Set only when owned is true; a null value sends every access through the weak link.
        /// </summary>
        protected unsafe ReinforcementRoundingManager* m_pOwnedObject;
        /// <summary>
        /// An owned object is freed by this proxy; a borrowed one is reached only through the weak link.
        /// </summary>
        internal unsafe ReinforcementRoundingManagerProxy(global::ReinforcementRoundingManager* @object, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
        {
            m_wpRefObject = new Autodesk.Revit.ReinforcementRoundingWeakPointer();
            // For example, passing a manager with owned false leaves m_pOwnedObject null and binds
            // the link to it. Validity then depends entirely on whether that link still resolves.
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

        public unsafe bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool valid;
                // An owned manager counts as valid without a native call; a borrowed one is valid
                // only while its weak link resolves.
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

        protected unsafe ReinforcementRoundingManager* getValidObject()
        {
            ReinforcementRoundingManager* ownedObject = this.m_pOwnedObject;
            ReinforcementRoundingManager* validObject;
            if (ownedObject != null) {
                validObject = ownedObject;
            }
            else {
                // For a borrowed manager, getValidPtr validates the link and its target before the
                // null test below.
                validObject = this.m_wpRefObject.getValidPtr();
            }
            // Throwing here means getNativeObjectAsReinforcementRoundingManager yields either a
            // non-null pointer or InvalidObjectExceptionProxy.
            if (validObject == null) {
                var _pFunctionId = new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIReinforcementRoundingManagerProxy.cpp", 151, "Autodesk::Revit::Proxy::DB::Structure::ReinforcementRoundingManagerProxy::getValidObject");
                throw new global::Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(_pFunctionId, "Cannot access disposed object of type ReinforcementRoundingManager.");
            }
            GC.KeepAlive(this);
            return validObject;
        }

        internal unsafe ReinforcementRoundingManager* getNativeObjectAsReinforcementRoundingManager()
        {
            return this.getValidObject();
        }

        /// <summary>
        ///      Explicit dispose
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                // The finally block disposes the weak link even if releasing the owned manager
                // throws.
                try {
                    this.ReleaseUnmanagedResources(true);
                }
                finally {
                    ((IDisposable)this.m_wpRefObject).Dispose();
                }
            }
            else {
                // Finalization leaves m_wpRefObject undisposed and handles only the owned manager.
                this.ReleaseUnmanagedResources(false);
            }
        }

        ~ReinforcementRoundingManagerProxy()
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
