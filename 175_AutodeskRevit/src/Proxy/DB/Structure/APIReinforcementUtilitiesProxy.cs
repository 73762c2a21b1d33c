/*
 * Wraps a native IRebarInterface behind IRebarInterfaceBase, registers a bridge creator for that
 * interface, and pairs the wrapper with RebarInterfaceWeakHandle for a borrowed native object.
 * getValidObject prefers the owned pointer, falls back to the weak handle's link, and throws
 * InvalidObjectExceptionProxy if neither gives an object. SplitRebar does no work and always
 * throws InvalidOperationExceptionProxy. Explicit Dispose releases unmanaged resources and then
 * disposes the weak handle, while the finalizer path only releases.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;



namespace Autodesk.Revit.Proxy.DB.Structure
{
    internal partial class IRebarInterfaceNativeWrapper : IRebarInterfaceBase, IDisposable
    {
        /// <summary>
        /// Disposed in a finally on the explicit path, so its link is deleted even when releasing
        /// the owned object throws.
        /// </summary>
        private readonly Autodesk.Revit.RebarInterfaceWeakHandle m_wpRefObject;

        private unsafe global::IRebarInterface* m_pOwnedObject;

        ~IRebarInterfaceNativeWrapper()
        {
            Dispose(false);
        }

        /// <summary>
        /// Example: with no owned pointer and a link whose target is gone, the weak handle yields
        /// null and this method throws rather than returning it.
        /// </summary>
        protected unsafe global::IRebarInterface* getValidObject()
        {
            global::IRebarInterface* validPtr;
            var localPtr = m_pOwnedObject;
            if (localPtr != null) validPtr = localPtr;
            else validPtr = m_wpRefObject.getValidPtr();
            if (validPtr == null) throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIReinforcementUtilitiesProxy.cpp", 233, "Autodesk::Revit::Proxy::DB::Structure::IRebarInterfaceNativeWrapper::getValidObject"), "Cannot access disposed object of type IRebarInterface.");
            GC.KeepAlive(this);
            return validPtr;
        }

        internal unsafe global::IRebarInterface* getNativeObjectAsIRebarInterface() {
          return getValidObject();
        }

        // Splitting is done by the host's native rebar interface, which this build does not hold.
        public System.Collections.Generic.IList<ElementIdProxy> SplitRebar(DocumentProxy document, ElementIdProxy rebarToSplit, int barIndex, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool constrainSets)
            => throw new InvalidOperationExceptionProxy(new FunctionIdProxy("APIReinforcementUtilitiesProxy", 0, nameof(SplitRebar)), "The host's native rebar interface is not available.");

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        /// <summary>
        /// Suppressing finalization after the release keeps the finalizer from running a second
        /// release.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal class IRebarInterfaceBridgeCreator: InterfaceBridgeCreator
    {
        private static IRebarInterfaceBridgeCreator s_bridgeCreator;

        /// <summary>
        /// Each call builds a new creator and registers IRebarInterfaceBase in MapOfBridgeCreators
        /// again.
        /// </summary>
        public static void create()
        {
            s_bridgeCreator = new IRebarInterfaceBridgeCreator();
        }

        //It defines type's entry in the bridge creators table.
        private IRebarInterfaceBridgeCreator()
        {
            MapOfBridgeCreators.add(typeof(IRebarInterfaceBase), this);
        }
    }
}

namespace Autodesk.Revit
{
    /// <summary>
    /// Holds the native link to a borrowed IRebarInterface; m_weakPtr is cleared by
    /// deleteWeakPointer, which both Dispose and the finalizer call.
    /// </summary>
    internal class RebarInterfaceWeakHandle : IDisposable
    {
        private unsafe global::RebarInterfaceWeakPointer* m_weakPtr;

        internal unsafe global::IRebarInterface* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            global::IRebarInterface* validPtr = (global::IRebarInterface*)Module1.mof((global::ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(validPtr);
            GC.KeepAlive(this);
            return validPtr;
        }

        /// <summary>
        /// The finally clears the field even if Module1.jvh throws, so a later Dispose or the
        /// finalizer does not pass the same link again.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                global::RebarInterfaceWeakPointer* weakPtr = m_weakPtr;
                if (weakPtr != null)
                {
                    Module1.jvh(weakPtr, 1u);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        ~RebarInterfaceWeakHandle()
        {
            Dispose(false);
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            deleteWeakPointer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
