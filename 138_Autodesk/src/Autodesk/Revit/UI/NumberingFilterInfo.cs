/*
 * Describes one filter for the numbering dialogs, in one of two separate forms. Built from an id
 * and a name, it holds only those, with no native proxy. Built from a proxy object, it holds only
 * the proxy, which IsValidObject reads and Dispose releases.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class NumberingFilterInfo : IDisposable
    {
        internal NumberingFilterInfoProxy m_proxy;

        /// <summary>A filter of the document, as the numbering dialogs list it.</summary>
        internal NumberingFilterInfo(Autodesk.Revit.DB.ElementId id, string name)
        {
            // In this form m_proxy stays null, so IsValidObject throws NullReferenceException and
            // Dispose has nothing to release.
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Set only by the id-and-name constructor.
        /// </summary>
        public Autodesk.Revit.DB.ElementId Id { get; }

        public string Name { get; }

        internal NumberingFilterInfo(object proxy)
        {
            // In this form Id and Name stay null.
            m_proxy = proxy as NumberingFilterInfoProxy;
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
                NumberingFilterInfoProxy numberingFilterInfoProxy = m_proxy;
                if (numberingFilterInfoProxy != null)
                {
                    ((IDisposable)numberingFilterInfoProxy).Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid = getProxyAsNumberingFilterInfoProxy().IsValidObject;
                // Keeps this object reachable until the proxy has answered.
                GC.KeepAlive(this);
                return isValid;
            }
        }

        internal NumberingFilterInfoProxy getProxy()
        {
            return m_proxy;
        }

        internal NumberingFilterInfoProxy getProxyAsNumberingFilterInfoProxy()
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
            // Dispose(true) releases the proxy, and SuppressFinalize then skips finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
