/*
 * Adds the same isValid check to five weak-reference wrappers, so callers can test one before
 * resolving its pointer. The check returns false instead of failing once the pointer has been
 * deleted or its native object is gone.
 */
using System;

namespace Autodesk.Revit
{
    // True while the weak pointer still reaches its native object
    internal partial class ExtElemChangeBeamSectionWeakRef
    {
        internal unsafe bool isValid()
        {
            // The null test comes first, so getWeakAddress is never called after the weak pointer
            // has been cleared.
            bool b_local = m_weakPtr != null && NativeModule.getWeakAddress((ProxyLink*)m_weakPtr) != null;
            // Holds the wrapper alive until the check has finished, so it cannot be collected
            // while its pointer is being read.
            GC.KeepAlive(this);
            return b_local;
        }
    }

    internal partial class FITManagerWeakRef
    {
        internal unsafe bool isValid()
        {
            bool b_local = m_weakPtr != null && NativeModule.getWeakAddress((ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return b_local;
        }
    }

    internal partial class FITRunnerWeakRef
    {
        internal unsafe bool isValid()
        {
            bool b_local = m_weakPtr != null && NativeModule.getWeakAddress((ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return b_local;
        }
    }

    internal partial class FramingProfileServiceDataWeakRef
    {
        internal unsafe bool isValid()
        {
            bool b_local = m_weakPtr != null && NativeModule.getWeakAddress((ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return b_local;
        }
    }

    internal partial class HoleDefinitionServiceDataWeakRef
    {
        internal unsafe bool isValid()
        {
            bool b_local = m_weakPtr != null && NativeModule.getWeakAddress((ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return b_local;
        }
    }
}
