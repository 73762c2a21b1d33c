/*
 * Carries the data of a click on temporary graphics, as external service data. It wraps a native
 * proxy, either one passed in or a new one made by Module1, and reads Document and Index from that
 * proxy on each access rather than keeping copies. IsValidObject forwards the proxy's flag, and
 * Dispose releases the proxy.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class TemporaryGraphicsCommandData : Autodesk.Revit.DB.ExternalService.IExternalData, IDisposable
    {
        internal TemporaryGraphicsCommandDataProxy m_proxy;

        internal TemporaryGraphicsCommandData(object proxy)
        {
            // An object of another type leaves m_proxy null, so every read through the proxy
            // throws NullReferenceException.
            m_proxy = proxy as TemporaryGraphicsCommandDataProxy;
        }

        internal TemporaryGraphicsCommandData()
        {
            // A fresh native proxy, which this object's Dispose releases.
            m_proxy = Module1.CreateTemporaryGraphicsCommandDataProxy();
            GC.KeepAlive(this);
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
        /// Only the Dispose path disposes the proxy. The finalizer path leaves it, as it may
        /// already be finalized.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                TemporaryGraphicsCommandDataProxy temporaryGraphicsCommandDataProxy = m_proxy;
                if (temporaryGraphicsCommandDataProxy != null)
                {
                    ((IDisposable)temporaryGraphicsCommandDataProxy).Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid = getProxyAsTemporaryGraphicsCommandDataProxy().IsValidObject;
                // Keeps this object reachable until the proxy has answered.
                GC.KeepAlive(this);
                return isValid;
            }
        }

        /// <summary>The document of the temporary graphics that were clicked.</summary>
        public Autodesk.Revit.DB.Document Document => getProxyAsTemporaryGraphicsCommandDataProxy().Document;

        /// <summary>The index the graphics were stored under.</summary>
        public int Index => getProxyAsTemporaryGraphicsCommandDataProxy().Index;

        internal TemporaryGraphicsCommandDataProxy getProxy()
        {
            return m_proxy;
        }

        internal TemporaryGraphicsCommandDataProxy getProxyAsTemporaryGraphicsCommandDataProxy()
        {
            return getProxy();
        }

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
