/*
 * Wraps a native proxy of the parameter definition button provider registry. The constructor
 * stores the proxy, IsValidObject forwards its flag, and Dispose releases it.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    internal class ParamDefExternalButtonUIProviderRegistry : IDisposable
    {
        internal ParamDefExternalButtonUIProviderRegistryProxy m_proxy;

        internal ParamDefExternalButtonUIProviderRegistry(object proxy)
        {
            // An object of another type leaves m_proxy null; IsValidObject then throws
            // NullReferenceException and Dispose releases nothing.
            m_proxy = proxy as ParamDefExternalButtonUIProviderRegistryProxy;
        }

        private void DisposeCore()
        {
            ReleaseUnmanagedResources(true);
            GC.SuppressFinalize(this);
        }

        private void FinalizeCore()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// The proxy is disposed only on the Dispose path. The finalizer path skips it, as it may
        /// already be finalized.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ParamDefExternalButtonUIProviderRegistryProxy paramDefExternalButtonUIProviderRegistryProxy = m_proxy;
                if (paramDefExternalButtonUIProviderRegistryProxy != null)
                {
                    ((IDisposable)paramDefExternalButtonUIProviderRegistryProxy).Dispose();
                }
            }
            // Keeps this object reachable until the release has finished.
            GC.KeepAlive(this);
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid = getProxyAsParamDefExternalButtonUIProviderRegistryProxy().IsValidObject;
                // Keeps this object reachable until the proxy has answered.
                GC.KeepAlive(this);
                return isValid;
            }
        }

        internal ParamDefExternalButtonUIProviderRegistryProxy getProxy()
        {
            return m_proxy;
        }

        internal ParamDefExternalButtonUIProviderRegistryProxy getProxyAsParamDefExternalButtonUIProviderRegistryProxy()
        {
            return getProxy();
        }

        /// <summary>
        /// The value true comes from Dispose() and runs DisposeCore; false runs FinalizeCore, which
        /// releases no proxy.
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
            // Releases the proxy, then tells the GC that no finalization is needed.
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
