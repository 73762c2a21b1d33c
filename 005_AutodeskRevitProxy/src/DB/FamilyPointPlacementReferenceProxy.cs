using Autodesk.Revit.Proxy.Exceptions;
using System;

namespace Autodesk.Revit.Proxy.DB
{
    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::FamilyPointPlacementReference (FamilyPointPlacementReferenceProxy.h)
    /// <summary>
    ///  Represents a required point placement reference for a family.
    /// </summary>
    internal class FamilyPointPlacementReferenceProxy : APIObjectProxy
    {
        // Pointer to native object owned by this managed object.
        private unsafe global::FamilyPointPlacementReference* m_pData;
        
        // Controlled document access passed in at construction.
        private unsafe global::ControlledDocAccess* m_pCDA;

        // Managed wrapper constructor for FamilyPointPlacementReference
        internal unsafe FamilyPointPlacementReferenceProxy(global::FamilyPointPlacementReference* pData, global::ControlledDocAccess* pCDA) : base(0, true)
        {
            // The base is built with ownership set, and ReleaseUnmanagedResources below deletes
            // m_pData, so the caller hands the native object over to this wrapper.
            m_pData = pData;
            m_pCDA = pCDA;
        }

        // Managed wrapper public property Autodesk.Revit.DB.FamilyPointPlacementReference.Name
        /// <summary>
        /// Gets the name of the placement reference.
        /// </summary>
        /// <returns>Name.</returns>
        public unsafe string Name
        {
            get
            {
                // The string is copied into managed memory before returning, so it stays valid
                // after the native object is freed.
                string result = new string(global::Module1.isp(global::Module1.ivo(m_pData)));
                // Keeps the wrapper alive until the native read ends, so the finalizer cannot free
                // m_pData in the middle of it.
                GC.KeepAlive(this);
                return result;
            }
        }

        // Get the controlled document access
        internal unsafe global::ControlledDocAccess* getCDA()
        {
            return m_pCDA;
        }

        // Free the heap memory associated with this object
        public override unsafe void ReleaseUnmanagedResources()
        {
            global::FamilyPointPlacementReference* data = m_pData;
            if (data != null)
            {
                global::FamilyPointPlacementReference* pNative = data;
                // The native cleanup call runs before the memory is freed; 168 is the size handed
                // to the sized delete.
                global::Module1.ivi(pNative);
                global::Module1.delete(pNative, 168UL);
                // Nulled so a second release call skips the delete.
                m_pData = null;
            }
            // The document access pointer is only dropped, never freed, since this wrapper does
            // not own it.
            m_pCDA = null;
            base.ReleaseUnmanagedResources();
        }
    }
}
