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
            IExtElemChangeBeamSection* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                if (disposing)
                {
                    NativeModule.destruct(ownedObject);
                    NativeModule.deallocate(ownedObject);
                }
                else if (NativeModule.getDiscardedObjectsHospiceHolder() != null)
                {
                    NativeModule.addDiscardedPointer(NativeModule.getDiscardedObjectsHospice(NativeModule.getDiscardedObjectsHospiceHolder()), ownedObject);
                }
                else if (NativeModule.canReleaseOnFinalize())
                {
                    NativeModule.destruct(ownedObject);
                    NativeModule.deallocate(ownedObject);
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
            IFITRunner* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                if (disposing)
                {
                    NativeModule.destruct(ownedObject);
                    NativeModule.deallocate(ownedObject);
                }
                else if (NativeModule.getDiscardedObjectsHospiceHolder() != null)
                {
                    NativeModule.addDiscardedPointer(NativeModule.getDiscardedObjectsHospice(NativeModule.getDiscardedObjectsHospiceHolder()), ownedObject);
                }
                else if (NativeModule.canReleaseOnFinalize())
                {
                    NativeModule.destruct(ownedObject);
                    NativeModule.deallocate(ownedObject);
                }
                m_pOwnedObject = null;
            }
        }
    }
}
