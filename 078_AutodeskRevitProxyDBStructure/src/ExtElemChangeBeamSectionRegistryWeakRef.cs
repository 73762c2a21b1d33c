/*
 * Wraps a weak pointer to a native beam section registry. getValidPtr resolves it and checks both
 * the wrapper and the target, isValid reports whether it still resolves, and Dispose frees the
 * weak pointer once.
 */
using System;

namespace Autodesk.Revit
{
    internal partial class ExtElemChangeBeamSectionRegistryWeakRef : IDisposable
    {
        private unsafe ExtElemChangeBeamSectionRegistryWeakPtr* m_weakPtr;

        protected virtual void Dispose(bool disposing)
        {
            deleteWeakPointer();
        }

        internal unsafe ExtElemChangeBeamSectionRegistry* getValidPtr()
        {
            NativeModule.validateManagedInstance(m_weakPtr);
            ExtElemChangeBeamSectionRegistry* target = (ExtElemChangeBeamSectionRegistry*)NativeModule.getWeakAddress((ProxyLink*)m_weakPtr);
            NativeModule.validateNativeInstance(target);
            // Keeps the wrapper reachable until the address has been read, so the collector cannot
            // reclaim it while m_weakPtr is in use.
            GC.KeepAlive(this);
            return target;
        }

        internal unsafe bool isValid()
        {
            bool b_local = m_weakPtr != null && NativeModule.getWeakAddress((ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return b_local;
        }

        private unsafe void deleteWeakPointer()
        {
            try
            {
                if (m_weakPtr != null)
                {
                    NativeModule.deleteWeakPtr(m_weakPtr, 1U);
                }
            }
            finally
            {
                // Cleared even if the native delete throws, so a second Dispose skips the delete.
                m_weakPtr = null;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
