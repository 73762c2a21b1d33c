using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.UI;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Service interface that allows host applications to integrate the UI for the Forma/AnalysisRibbon. 
    /// </summary>
    /// <remarks>The service can be used to expose Forma to other applications and should be considered
    /// public/experimental or even internal/undocumented in nature. This service is only available in the context 
    /// of a CloudEnvironment (a.k.a. BIM June 360).</remarks>
    internal class FormaUIMLManager : IDisposable
    {
        internal FormaUIMLManager(Object proxy)
        {
            // A proxy of the wrong type leaves m_proxy null.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.FormaUIMLManagerProxy;
        }

        /// <summary>
        /// ~FormaUIMLManager()
        /// The finalizer for the C# wrapper
        /// </summary>
        ~FormaUIMLManager()
        {
            // The finalizer never disposes the proxy.
            this.Dispose(false);
        }

        /// <summary>
        /// void Dispose()
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
            // Not guarded against repeat calls.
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
        /// void FormaUIMLManager.ReleaseUnmanagedResources(bool disposing)
        /// Deletes associated native memory/code
        /// </summary>
        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
            if (disposing)
            {
                // The proxy is released only on explicit disposal.
                if (this.m_proxy != null) { this.m_proxy.Dispose(); }
            }
            // Keeps the object alive until the release completes.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns true if this object is still valid in Revit and false if it has been disposed.
        /// </summary>
        public bool IsValidObject
        {
            get
            {
                // Throws if m_proxy is null.
                var returnVal = getProxyAsFormaUIMLManagerProxy().IsValidObject;
                GC.KeepAlive(this);
                return returnVal;
            }
        }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FormaUIMLManagerProxy getProxy() { return m_proxy; }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FormaUIMLManagerProxy getProxyAsFormaUIMLManagerProxy()
        {
            return getProxy();
        }

        internal Autodesk.Revit.Proxy.UI.FormaUIMLManagerProxy m_proxy;

        private static FormaUIMLManager s_instance;
        private IFormaUIMLCallback m_callback;
        private bool m_editorOpen;

        /// <summary>The session's manager (the host keeps one).</summary>
        internal static FormaUIMLManager GetInstance() =>
            s_instance ??= new FormaUIMLManager(new Autodesk.Revit.Proxy.UI.FormaUIMLManagerProxy());

        /// <summary>Sets the add-in callback the editor reports to.</summary>
        internal void RegisterExtCallback(IFormaUIMLCallback callback) => m_callback = callback;

        /// <summary>Opens the editor (the host's window; here it is only marked open).</summary>
        internal static void StartEditor() => GetInstance().m_editorOpen = true;

        /// <summary>Closes the editor if it is open, letting the callback clean up its data.</summary>
        internal static void CloseEditorIfOpened()
        {
            FormaUIMLManager manager = GetInstance();
            if (!manager.m_editorOpen)
                return;
            manager.m_editorOpen = false;
            manager.m_callback?.CleanEditorData();
        }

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
