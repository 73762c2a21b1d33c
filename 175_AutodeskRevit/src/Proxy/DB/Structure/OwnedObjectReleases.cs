/*
 * These are the release steps of five native-backed proxies, and all five follow one pattern keyed
 * on m_pOwnedObject. With no owned object, a step returns at once. After the null check, every
 * path clears the field, so a second call does nothing. RebarReinforcementDataProxy inherits the
 * first of these steps through ReinforcementDataProxy.
 */
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB.Structure
{
    // The release step of the proxies whose other pieces sit in their own files. Each frees its
    // owned native object at once on Dispose; from the finalizer it hands the object to the API
    // context's hospice when there is one, else frees it when the destructor is forced.
    internal partial class ReinforcementDataProxy
    {
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The pointer is copied to a local, so every branch works on the same value before the
            // field is cleared.
            global::ReinforcementData* p = m_pOwnedObject;
            if (p == null) return;
            // On the finalizer path (disposing false) inside an API context, the object is parked
            // in that context's discarded-objects hospice instead of being deleted. For example,
            // Dispose gives disposing true, so this test fails at its first part and the else
            // branch deletes the object at once.
            if (!disposing && Module1.hospiceForCurrentAPIContext() != null)
                Module1.addNativeObjectToHospice(Module1.getDiscardedObjectsHospice(Module1.hospiceForCurrentAPIContext()), p);
            else if (disposing || Module1.destructorIsForced())
            {
                // This branch is reached on Dispose, or from the finalizer outside an API context
                // when destructorIsForced is true. It deletes the object, then frees it, in that
                // order.
                Module1.deleteReinforcementData(p);
                Module1.freeReinforcementData(p);
            }
            // The field is cleared on every path past the null check. That includes a finalizer
            // run outside an API context without a forced destructor, where the object is neither
            // parked nor deleted.
            m_pOwnedObject = null;
        }
    }

    internal partial class ReinforcementRoundingManagerProxy
    {
        /// <summary>The proxy owns the manager it is given.</summary>
        internal unsafe ReinforcementRoundingManagerProxy(global::ReinforcementRoundingManager* @object) : this(@object, true)
        {
        }

        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::ReinforcementRoundingManager* p = m_pOwnedObject;
            if (p == null) return;
            // This has the same three outcomes as ReinforcementDataProxy's release, applied to the
            // rounding manager.
            if (!disposing && Module1.hospiceForCurrentAPIContext() != null)
                Module1.addNativeObjectToHospice(Module1.getDiscardedObjectsHospice(Module1.hospiceForCurrentAPIContext()), p);
            else if (disposing || Module1.destructorIsForced())
            {
                Module1.deleteReinforcementRoundingManager(p);
                Module1.freeReinforcementRoundingManager(p);
            }
            m_pOwnedObject = null;
        }
    }

    internal partial class RebarUpdateCurvesDataProxy
    {
        /// <summary>
        /// This has the same hospice, delete or drop branches, applied to the update-curves data.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::RebarUpdateCurvesData* p = m_pOwnedObject;
            if (p == null) return;
            if (!disposing && Module1.hospiceForCurrentAPIContext() != null)
                Module1.addNativeObjectToHospice(Module1.getDiscardedObjectsHospice(Module1.hospiceForCurrentAPIContext()), p);
            else if (disposing || Module1.destructorIsForced())
            {
                Module1.deleteRebarUpdateCurvesData(p);
                Module1.freeRebarUpdateCurvesData(p);
            }
            m_pOwnedObject = null;
        }
    }

    internal partial class RebarCurvesDataProxy
    {
        /// <summary>
        /// This has the same hospice, delete or drop branches, applied to the curves data.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::RebarCurvesData* p = m_pOwnedObject;
            if (p == null) return;
            if (!disposing && Module1.hospiceForCurrentAPIContext() != null)
                Module1.addNativeObjectToHospice(Module1.getDiscardedObjectsHospice(Module1.hospiceForCurrentAPIContext()), p);
            else if (disposing || Module1.destructorIsForced())
            {
                Module1.deleteRebarCurvesData(p);
                Module1.freeRebarCurvesData(p);
            }
            m_pOwnedObject = null;
        }
    }

    internal partial class IRebarInterfaceNativeWrapper
    {
        /// <summary>
        /// This has the same branches, applied to the rebar interface; its delete and free calls
        /// are the interface's own.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::IRebarInterface* p = m_pOwnedObject;
            if (p == null) return;
            if (!disposing && Module1.hospiceForCurrentAPIContext() != null)
                Module1.addNativeObjectToHospice(Module1.getDiscardedObjectsHospice(Module1.hospiceForCurrentAPIContext()), p);
            else if (disposing || Module1.destructorIsForced())
            {
                Module1.deleteIRebarInterface(p);
                Module1.freeIRebarInterface(p);
            }
            m_pOwnedObject = null;
        }
    }
}
