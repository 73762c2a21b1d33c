using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Mirrors a 4-byte native type holding a single int. Destroy takes a pointer so the value is
/// released where it lies.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CalculatedParamId
{
    private int MId;

    public static unsafe void Destroy(CalculatedParamId* id)
    {
        Module1.qgc(id);
    }
}

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A proxy object that provides access to Revit's ItemData elements.
    /// </summary>
    public partial class ItemData : IDisposable
    {
        /// <summary>
        /// Proxy for the native ribbon item data. It is null when the object-taking constructor
        /// received another type.
        /// </summary>
        internal ItemDataProxy m_proxy;

        /// <summary>
        /// Destructor which decrements the API reference counter.
        /// </summary>
        ~ItemData()
        {
            // Passes false, so the proxy is released only by an explicit Dispose.
            Dispose(false);
        }

        /// <summary>
        /// The method called for object disposing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Implementation of releasing managed resources.
        /// </summary>
        /// <param name="disposing">True if have to release managed resources; false otherwise.</param> 
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The proxy is disposed only on the explicit Dispose path, never from the finalizer.
            if (disposing)
            {
                ItemDataProxy proxy = m_proxy;
                if (proxy != null)
                {
                    ((IDisposable)proxy).Dispose();
                }
            }

            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Check whether this object is still valid.
        /// </summary>
        /// <remarks>
        /// The ItemData object becomes invalid in the following cases:
        /// 
        /// 1. A method defined in this object or a method defined in an object related to this object, 
        ///    such as getting a related ItemData object from a Wall, has been called and the operation is successful.
        ///    
        /// 2. The Dispose method defined in this class is called.
        ///    
        /// Calling a method on an invalid object raises an InvalidOperationException exception.
        /// </remarks>
        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid = getProxyAsItemDataProxy().IsValidObject;
                System.GC.KeepAlive(this);
                return isValid;
            }
        }


        internal unsafe ItemData(object proxy)
        {
            // as leaves m_proxy null for an object of another type instead of throwing.
            m_proxy = proxy as ItemDataProxy;
        }

        internal unsafe ItemData(string name)
        {
            // Unlike the object-taking constructor, this one builds a new proxy from the given
            // name.
            m_proxy = Module1.ozn
                 (name);
            System.GC.KeepAlive(this);
        }

        internal unsafe ItemDataProxy getProxy()
        {
            return m_proxy;
        }

        internal unsafe ItemDataProxy getProxyAsItemDataProxy()
        {
            return getProxy();
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        private void DisposeManaged()
        {
            ReleaseUnmanagedResources(true);
            System.GC.SuppressFinalize(this);
        }

        private void DisposeUnmanaged()
        {
            ReleaseUnmanagedResources(false);
        }
    }
}
