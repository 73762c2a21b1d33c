/*
 * Holds a SelectionUIOptionsProxy and disposes it when the wrapper is disposed. Dispose() calls
 * Dispose(true), then OnDispose, then ReleaseUnmanagedResources(true), which disposes the proxy if
 * present; Dispose(false) goes through OnFinalize and leaves the proxy alone. IsValidObject and
 * both getProxy methods read m_proxy.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Autodesk.Revit.Proxy;

namespace Autodesk.Revit.UI
{
    public class SelectionUIOptions : IDisposable
    {
        internal Autodesk.Revit.Proxy.UI.SelectionUIOptionsProxy m_proxy = null;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.OnDispose();
            }
            else
            {
                this.OnFinalize();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Only the disposing=true case touches the proxy; in both cases the wrapper is kept
        /// reachable until the method returns.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
            if (disposing)
            {
                IDisposable mDisposable = m_proxy;
                if (mDisposable != null)
                {
                    mDisposable.Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        internal SelectionUIOptions(object proxy)
        {
            // Any argument that is not a SelectionUIOptionsProxy leaves m_proxy null, and
            // IsValidObject then throws NullReferenceException.
            this.m_proxy = proxy as Autodesk.Revit.Proxy.UI.SelectionUIOptionsProxy;
        }

        private void OnDispose()
        {
            this.ReleaseUnmanagedResources(true);
            GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            this.ReleaseUnmanagedResources(false);
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Reads the proxy's flag and keeps this wrapper alive until the read is done.
                bool ret = getProxyAsSelectionUIOptionsProxy().IsValidObject; GC.KeepAlive(this); return ret;
            }
        }

        internal Autodesk.Revit.Proxy.UI.SelectionUIOptionsProxy getProxy()
        {
            return m_proxy;
        }

        internal Autodesk.Revit.Proxy.UI.SelectionUIOptionsProxy getProxyAsSelectionUIOptionsProxy()
        {
            return getProxy();
        }
    }
}
