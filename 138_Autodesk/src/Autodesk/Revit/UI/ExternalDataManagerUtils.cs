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
    /// Class with static helper methods to interact with the External Data Manager.
    /// </summary>
    internal class ExternalDataManagerUtils : IDisposable
    {
        /// <summary>
        /// The proxy is taken with "as", so an argument of any other type leaves m_proxy null and
        /// later member access fails there rather than here.
        /// </summary>
        internal ExternalDataManagerUtils(Object proxy)
        {
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.ExternalDataManagerUtilsProxy;
        }

        /// <summary>
        /// ~ExternalDataManagerUtils()
        /// The finalizer for the C# wrapper
        /// </summary>
        ~ExternalDataManagerUtils()
        {
            // Finalizer path: passes false, so the proxy is not disposed from the finalizer
            // thread; only Dispose releases it.
            this.Dispose(false);
        }

        /// <summary>
        /// void Dispose()
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
            // Calls ReleaseUnmanagedResources directly rather than Dispose(bool), so an override
            // of Dispose(bool) is not reached from here.
            ReleaseUnmanagedResources(true);
            // Suppressing finalization after release keeps the finalizer from running a second
            // release pass.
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
        /// void ExternalDataManagerUtils.ReleaseUnmanagedResources(bool disposing)
        /// Deletes associated native memory/code
        /// </summary>
        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
            // Only the explicit dispose path touches m_proxy, because during finalization the
            // proxy may already have been collected.
            if (disposing)
            {
                if (this.m_proxy != null) { this.m_proxy.Dispose(); }
            }
            // Keeps this wrapper reachable until the release has finished, so the finalizer cannot
            // run part way through it.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns true if this object is still valid in Revit and false if it has been disposed.
        /// </summary>
        public bool IsValidObject
        {
            get
            {
                // Throws a NullReferenceException if the constructor received something other than
                // the expected proxy type.
                var returnVal = getProxyAsExternalDataManagerUtilsProxy().IsValidObject;
                // Holds the wrapper alive until the native validity check returns.
                GC.KeepAlive(this);
                return returnVal;
            }
        }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.ExternalDataManagerUtilsProxy getProxy() { return m_proxy; }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.ExternalDataManagerUtilsProxy getProxyAsExternalDataManagerUtilsProxy()
        {
            return getProxy();
        }

        internal Autodesk.Revit.Proxy.UI.ExternalDataManagerUtilsProxy m_proxy;

        /// <summary>The servers registered with the external data manager service, in registration order.</summary>
        internal static System.Collections.Generic.IList<IExternalDataManagerServer> GetServers()
        {
            var service = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataManagerService);
            var servers = new System.Collections.Generic.List<IExternalDataManagerServer>();
            if (service != null)
            {
                foreach (Guid id in service.GetRegisteredServerIds())
                {
                    if (service.GetServer(id) is IExternalDataManagerServer server) servers.Add(server);
                }
            }
            return servers;
        }

        /// <summary>The registered servers that manage links and their path types.</summary>
        internal static System.Collections.Generic.IList<IManageLinkServerBase> GetNativeServers() =>
            System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<IManageLinkServerBase>(GetServers()));

        /// <summary>Every command registered with the external data manager.</summary>
        internal static System.Collections.Generic.IList<ExternalDataManagerCommand> GetAllCommands() =>
            ExternalDataManagerCommandProxy.Registered.ConvertAll(p => new ExternalDataManagerCommand(p));

        /// <summary>The session disables no link command here.</summary>
        internal static bool IsLinkCommandDisabledInDocument(Document document) => false;

        /// <summary>No in-place edit is ever pending in this session.</summary>
        internal static void CompleteDocEditing(Document document) { }

        internal static void OnClose() { }

        /// <summary>Links here carry no attach/overlay reference type, so there is nothing to change.</summary>
        internal static void OnReferenceTypesChanged(Document document, System.Collections.Generic.IList<long> ids, string referenceType) { }

        /// <summary>Views are not drawn in this session.</summary>
        internal static void UpdateAllViews(Document document) { }

        #region IDisposable Members

        /// <summary>
        /// Dispatches the standard dispose pattern: true from Dispose, false from the finalizer.
        /// </summary>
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
