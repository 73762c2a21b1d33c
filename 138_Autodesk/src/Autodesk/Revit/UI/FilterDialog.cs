using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.GenericProxy;
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Runtime;
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Services;
using Autodesk.Revit.Proxy.Structure;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Represents UI for managing filters.
    /// </summary>
    public class FilterDialog : IDisposable
    {
        internal FilterDialog(Object proxy)
        {
            // A proxy of the wrong type leaves m_proxy null.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.FilterDialogProxy;
        }

    public FilterDialog(Autodesk.Revit.DB.Document doc, string name)
    {
      // Selects the filter by name; the native factory checks doc and name.
      m_proxy = Module1.CreateFilterDialogProxy(doc, name);
      // Keeps the new wrapper alive until the proxy field has been assigned.
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The FilterDialog constructor
    /// </summary>
    /// <param name="doc">The document we're dealing with (must not be null).</param>
    /// <param name="filterToSelect">Filter slected by the user inside the dialog (may be used in OnCurrentChanged implementation later).</param>
    /// <remarks>
    ///	This overload allows you to select filter using its ElementId.
    /// </remarks>
    public FilterDialog(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId filterToSelect)
    {
      // Selects the filter by ElementId instead of by name.
      m_proxy = Module1.CreateFilterDialogProxy(doc, filterToSelect);
      GC.KeepAlive(this);
    }

        /// <summary>
        /// ~FilterDialog()
        /// The finalizer for the C# wrapper
        /// </summary>
        ~FilterDialog()
        {
            // The finalizer only passes false, so the native dialog proxy is released by Dispose
            // alone.
            this.Dispose(false);
        }

        /// <summary>
        /// void Dispose()
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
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
        /// void FilterDialog.ReleaseUnmanagedResources(bool disposing)
        /// Deletes associated native memory/code
        /// </summary>
        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
            if (disposing)
            {
                // Release of the proxy is limited to explicit disposal.
                if (this.m_proxy != null) { this.m_proxy.Dispose(); }
            }
            // Prevents collection before the release completes.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns true if this object is still valid in Revit and false if it has been disposed.
        /// </summary>
        public bool IsValidObject
        {
            get
            {
                // Throws if construction produced no proxy.
                var returnVal = getProxyAsFilterDialogProxy().IsValidObject;
                GC.KeepAlive(this);
                return returnVal;
            }
        }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FilterDialogProxy getProxy() { return m_proxy; }

        /// <summary>
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FilterDialogProxy getProxyAsFilterDialogProxy()
        {
            return getProxy();
        }

        internal Autodesk.Revit.Proxy.UI.FilterDialogProxy m_proxy;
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
