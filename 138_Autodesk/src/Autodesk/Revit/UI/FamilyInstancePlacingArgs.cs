using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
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
    /// Provide data for the Autodesk.Revit.UI.UIDocument.PlacingFamilyInstance event.
    /// </summary>
    /// <remarks>
    ///	When the PlacingFamilyInstance is raised, UI thread can stop as a result of the 
    /// non-modal user interaction, the user might choose to cancel the command, and the 
    /// Revit can thus be left in an unwanted transient status (such as Placing Family Instance,
    /// In Sketch mode, or Rotation Sketch mode, etc...). 
    /// Data Event Handler should check this property to switch back to IDLE for appropriate 
    /// ones.
    /// </remarks>
    public class FamilyInstancePlacingArgs : IDisposable
    {
        internal FamilyInstancePlacingArgs(Object proxy)
        {
            // A proxy of the wrong type leaves m_proxy null, and IsValidObject then throws.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.FamilyInstancePlacingArgsProxy;
        }

        /// <summary>
        /// ~FamilyInstancePlacingArgs()
        /// The finalizer for the C# wrapper
        /// </summary>
        ~FamilyInstancePlacingArgs()
        {
            // The finalizer passes false, so the proxy is not disposed from the finalizer thread.
            this.Dispose(false);
        }

        /// <summary>
        /// void Dispose()
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
            // Calling Dispose more than once disposes the proxy again; this class does not track
            // that it was already disposed.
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
        /// void FamilyInstancePlacingArgs.ReleaseUnmanagedResources(bool disposing)
        /// Deletes associated native memory/code
        /// </summary>
        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
            if (disposing)
            {
                // The proxy is released only on the explicit dispose path, because during
                // finalization it may already be gone.
                if (this.m_proxy != null) { this.m_proxy.Dispose(); }
            }
            // Keeps this object reachable until the release has completed.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns true if this object is still valid in Revit and false if it has been disposed.
        /// </summary>
        public bool IsValidObject
        {
            get
            {
                // Reports native validity through the proxy; throws if m_proxy is null.
                var returnVal = getProxyAsFamilyInstancePlacingArgsProxy().IsValidObject;
                GC.KeepAlive(this);
                return returnVal;
            }
        }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FamilyInstancePlacingArgsProxy getProxy() { return m_proxy; }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FamilyInstancePlacingArgsProxy getProxyAsFamilyInstancePlacingArgsProxy()
        {
            return getProxy();
        }

        internal Autodesk.Revit.Proxy.UI.FamilyInstancePlacingArgsProxy m_proxy;

        #region IDisposable Members

        /// <summary>
        /// Routes true to the dispose path and false to the finalize path.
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
