using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.GenericProxy;
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.Services;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Runtime;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Provides sevice that allows external services to control UI aspect of the FedRamp mode.
    /// </summary>
    internal class FedRampSupportService : IDisposable
    {
        internal FedRampSupportService(Object proxy)
        {
            // A proxy of the wrong type becomes null here.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.FedRampSupportServiceProxy;
        }

        /// <summary>
        /// ~FedRampSupportService()
        /// The finalizer for the C# wrapper
        /// </summary>
        ~FedRampSupportService()
        {
            // The finalizer never disposes the proxy; only the explicit Dispose does.
            this.Dispose(false);
        }

        /// <summary>
        /// void Dispose()
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
            // Not guarded against repeat calls, so each Dispose forwards to the proxy's Dispose
            // again.
            ReleaseUnmanagedResources(true);
            System.GC.SuppressFinalize(this);
        }

        private void DisposeWrapper()
        {
            ReleaseUnmanagedResources(true);
            System.GC.SuppressFinalize(this);
        }

        private void FinalizeWrapper()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// void FedRampSupportService.ReleaseUnmanagedResources(bool disposing)
        /// Deletes associated native memory/code
        /// </summary>
        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
            if (disposing)
            {
                // Managed proxy disposal is skipped during finalization because the proxy may
                // already have been finalized.
                if (this.m_proxy != null) { this.m_proxy.Dispose(); }
            }
            // Keeps the object alive until the release returns.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns true if this object is still valid in Revit and false if it has been disposed.
        /// </summary>
        public bool IsValidObject
        {
            get
            {
                // Throws if m_proxy was never set.
                var returnVal = getProxyAsFedRampSupportServiceProxy().IsValidObject;
                GC.KeepAlive(this);
                return returnVal;
            }
        }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FedRampSupportServiceProxy getProxy() { return m_proxy; }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FedRampSupportServiceProxy getProxyAsFedRampSupportServiceProxy()
        {
            return getProxy();
        }

        internal Autodesk.Revit.Proxy.UI.FedRampSupportServiceProxy m_proxy;

        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeWrapper();
            }
            else
            {
                this.FinalizeWrapper();
            }
        }


        #endregion
    }
}
