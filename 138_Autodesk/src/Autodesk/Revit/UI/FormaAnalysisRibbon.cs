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
    internal class FormaAnalysisRibbon : IDisposable
    {
        internal FormaAnalysisRibbon(Object proxy)
        {
            // A proxy of the wrong type leaves m_proxy null.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.FormaAnalysisRibbonProxy;
        }

        /// <summary>
        /// ~FormaAnalysisRibbon()
        /// The finalizer for the C# wrapper
        /// </summary>
        ~FormaAnalysisRibbon()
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
            // Repeat calls dispose the proxy again, since no disposed flag is kept.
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
        /// void FormaAnalysisRibbon.ReleaseUnmanagedResources(bool disposing)
        /// Deletes associated native memory/code
        /// </summary>
        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
            if (disposing)
            {
                // The proxy is disposed only when called from Dispose.
                if (this.m_proxy != null) { this.m_proxy.Dispose(); }
            }
            // Keeps the wrapper alive through the release.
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
                var returnVal = getProxyAsFormaAnalysisRibbonProxy().IsValidObject;
                GC.KeepAlive(this);
                return returnVal;
            }
        }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FormaAnalysisRibbonProxy getProxy() { return m_proxy; }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FormaAnalysisRibbonProxy getProxyAsFormaAnalysisRibbonProxy()
        {
            return getProxy();
        }

        internal Autodesk.Revit.Proxy.UI.FormaAnalysisRibbonProxy m_proxy;

        /// <summary>The title of the Analyze tab's panel the analysis commands sit on.</summary>
        internal const string FormaAnalysisPanelTitle = "Forma";

        /// <summary>Whether an add-in has asked for the analysis panel to be shown.</summary>
        internal static bool IsVisible { get; private set; }

        /// <summary>Asks the host to show the analysis panel on the Analyze tab.</summary>
        internal static void MarkAsVisible() => IsVisible = true;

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
