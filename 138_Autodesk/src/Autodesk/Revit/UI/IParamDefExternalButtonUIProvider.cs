/*
 * Bridges the parameter definition external button provider between native and managed code. The
 * proxy class holds a native wrapper, forwards its three members through dynamic dispatch and
 * releases the wrapper on Dispose. The managed wrapper works the other way: it converts native
 * document and id proxies to public types, calls the add-in's provider, and converts the UpdaterId
 * it returns back into a proxy. The creator, made by create(), registers itself in
 * MapOfManagedWrapperCreators so native code can get a wrapper for any object implementing the
 * interface.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    internal class IParamDefExternalButtonUIProviderProxy : IParamDefExternalButtonUIProvider, IDisposable
    {
    /// <summary>
    /// Bound at run time against m_proxy, so a member the wrapper lacks throws only when called.
    /// </summary>
    public UpdaterId GetProviderId() => ((dynamic)getProxy()).GetProviderId();
    public string GetProviderName() => ((dynamic)getProxy()).GetProviderName();
    public bool OnClickedButton(Document aDoc, ElementId elemId, ElementId paramId) => ((dynamic)getProxy()).OnClickedButton(aDoc, elemId, paramId);

        private IParamDefExternalButtonUIProviderNativeWrapper m_proxy;

        internal IParamDefExternalButtonUIProviderProxy(object pNativeWrapper)
        {
            // An argument of another type leaves m_proxy null, and Dispose then releases nothing.
            m_proxy = pNativeWrapper as IParamDefExternalButtonUIProviderNativeWrapper;
        }

        private void DisposeCore()
        {
            // On the Dispose path the native wrapper is released first, then the GC is told that
            // no finalization is needed.
            ReleaseUnmanagedResources(true);
            GC.SuppressFinalize(this);
        }

        private void FinalizeCore()
        {
            // On the finalizer path, managed objects may already be finalized, so the wrapper is
            // not touched.
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// Only the disposing branch disposes m_proxy; the field is not cleared afterwards.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                IParamDefExternalButtonUIProviderNativeWrapper proxy = m_proxy;
                if (proxy != null)
                {
                    ((IDisposable)proxy).Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        internal IParamDefExternalButtonUIProviderNativeWrapper getProxy()
        {
            return m_proxy;
        }

        internal IParamDefExternalButtonUIProviderNativeWrapper getProxyAsIParamDefExternalButtonUIProviderBase()
        {
            return getProxy();
        }

        /// <summary>
        /// The value true comes from Dispose() and routes to DisposeCore; false routes to
        /// FinalizeCore.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCore();
                return;
            }
            FinalizeCore();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            // Keeps the object reachable until disposal has finished.
            GC.KeepAlive(this);
        }
    }

    internal class IParamDefExternalButtonUIProviderManagedWrapper : IParamDefExternalButtonUIProviderBase
    {
        protected IParamDefExternalButtonUIProvider m_managedInstance;

        internal IParamDefExternalButtonUIProviderManagedWrapper(IParamDefExternalButtonUIProvider managedInstance)
        {
            m_managedInstance = managedInstance;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool OnClickedButton(DocumentProxy aDoc, ElementIdProxy elemId, ElementIdProxy paramId)
        {
            Autodesk.Revit.DB.Document aDoc2 = null;
            Module1.ConvertDocumentProxyToPublic(aDoc, ref aDoc2);
            Autodesk.Revit.DB.ElementId elemId2 = null;
            Module1.ConvertElementIdProxyToPublic(elemId, ref elemId2);
            Autodesk.Revit.DB.ElementId paramId2 = null;
            Module1.ConvertElementIdProxyToPublic(paramId, ref paramId2);
            // The add-in receives public types only, and its bool result goes back unchanged.
            bool result = m_managedInstance.OnClickedButton(aDoc2, elemId2, paramId2);
            GC.KeepAlive(this);
            return result;
        }

        public virtual UpdaterIdProxy GetProviderId()
        {
            Autodesk.Revit.DB.UpdaterId providerId = m_managedInstance.GetProviderId();
            UpdaterIdProxy result;
            // A null UpdaterId from the add-in goes back as a null proxy; otherwise the id's own
            // proxy is returned.
            if (providerId == null)
            {
                result = null;
            }
            else
            {
                UpdaterIdProxy proxy = providerId.getProxy();
                result = proxy;
            }
            GC.KeepAlive(this);
            return result;
        }

        public virtual string GetProviderName()
        {
            string providerName = m_managedInstance.GetProviderName();
            GC.KeepAlive(this);
            return providerName;
        }

        internal IParamDefExternalButtonUIProvider getManagedIParamDefExternalButtonUIProvider()
        {
            return m_managedInstance;
        }
    }

    internal class IParamDefExternalButtonUIProviderInterfaceWrapperCreator : InterfaceManagedWrapperCreator
    {
        private static IParamDefExternalButtonUIProviderInterfaceWrapperCreator s_managedWrapperCreator;

        public static void create()
        {
            s_managedWrapperCreator = new IParamDefExternalButtonUIProviderInterfaceWrapperCreator();
        }

        public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
        {
            // Returns null for objects that don't implement the interface.
            IParamDefExternalButtonUIProvider paramDefExternalButtonUIProvider = interfaceObject as IParamDefExternalButtonUIProvider;
            if (paramDefExternalButtonUIProvider != null)
            {
                return new IParamDefExternalButtonUIProviderManagedWrapper(paramDefExternalButtonUIProvider);
            }
            return null;
        }

        private IParamDefExternalButtonUIProviderInterfaceWrapperCreator()
        {
            // Each create() call adds this instance under the interface type.
            MapOfManagedWrapperCreators.add(typeof(IParamDefExternalButtonUIProvider), this);
        }

        static IParamDefExternalButtonUIProviderInterfaceWrapperCreator()
        {
        }
    }
}
