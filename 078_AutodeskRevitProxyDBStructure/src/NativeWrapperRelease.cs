namespace Autodesk.Revit.Proxy.DB.Structure
{
    internal partial class IExtElemChangeBeamSectionNativeWrapper
    {
        /// <summary>
        /// Frees the owned native interface: at once on dispose; on finalization through the
        /// hospice when one exists, else directly when the native module allows it. Cleared on
        /// every path, so a second call does nothing.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
        {
            IExtElemChangeBeamSection* p_local = m_pOwnedObject;
            if (p_local != null)
            {
                if (disposing)
                {
                    NativeModule.destruct(p_local);
                    NativeModule.deallocate((void*)p_local);
                }
                else if (NativeModule.getDiscardedObjectsHospiceHolder() != null)
                {
                    NativeModule.addDiscardedPointer(NativeModule.getDiscardedObjectsHospice(NativeModule.getDiscardedObjectsHospiceHolder()), p_local);
                }
                else if (NativeModule.canReleaseOnFinalize())
                {
                    NativeModule.destruct(p_local);
                    NativeModule.deallocate((void*)p_local);
                }
                m_pOwnedObject = null;
            }
        }
    }
}

namespace Autodesk.Revit.Proxy.DB.Steel
{
    internal partial class IFITRunnerNativeWrapper
    {
        /// <summary>
        /// Frees the owned native interface: at once on dispose; on finalization through the
        /// hospice when one exists, else directly when the native module allows it. Cleared on
        /// every path, so a second call does nothing.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
        {
            IFITRunner* p_local = m_pOwnedObject;
            if (p_local != null)
            {
                if (disposing)
                {
                    NativeModule.destruct(p_local);
                    NativeModule.deallocate((void*)p_local);
                }
                else if (NativeModule.getDiscardedObjectsHospiceHolder() != null)
                {
                    NativeModule.addDiscardedPointer(NativeModule.getDiscardedObjectsHospice(NativeModule.getDiscardedObjectsHospiceHolder()), p_local);
                }
                else if (NativeModule.canReleaseOnFinalize())
                {
                    NativeModule.destruct(p_local);
                    NativeModule.deallocate((void*)p_local);
                }
                m_pOwnedObject = null;
            }
        }
    }
}
