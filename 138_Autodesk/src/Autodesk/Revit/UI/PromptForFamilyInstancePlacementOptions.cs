using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Class which determines behavior of the PromptForFamilyInstancePlacement function.
    /// </summary>
    public class PromptForFamilyInstancePlacementOptions : IDisposable
    {
        /// <summary>
        /// Proxy holding the native options. It is null when the internal constructor received an
        /// object of another type.
        /// </summary>
        internal PromptForFamilyInstancePlacementOptionsProxy m_proxy;

        /// <summary>
        /// Constructs a new PromptForFamilyInstancePlacementOptions object by copying the settings of the specified options.
        /// </summary>
        public unsafe PromptForFamilyInstancePlacementOptions(PromptForFamilyInstancePlacementOptions other)
        {
            // The new proxy is built from the settings of other, so changing one object afterwards
            // does not touch the other through this field.
            m_proxy = Module1.pbr(other);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public PromptForFamilyInstancePlacementOptions()
        {
            m_proxy = Module1.pbr();
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Destructor which decrements the API reference counter.
        /// </summary>
        ~PromptForFamilyInstancePlacementOptions()
        {
            // Passes false, so the proxy is never disposed from the finalizer thread; only an
            // explicit Dispose releases it.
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
            // Only the explicit Dispose path touches the proxy, because during finalization other
            // managed objects may already have been finalized.
            if (disposing)
            {
                PromptForFamilyInstancePlacementOptionsProxy proxy = m_proxy;
                // Covers a null proxy left by a failed cast in the internal constructor.
                if (proxy != null)
                {
                    ((IDisposable)proxy).Dispose();
                }
            }

            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Provides access to Valid Object.
        /// </summary>
        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Validity comes entirely from the proxy; this wrapper keeps no state of its own.
                bool isValid = getProxyAsPromptForFamilyInstancePlacementOptionsProxy().IsValidObject;
                System.GC.KeepAlive(this);
                return isValid;
            }
        }


        internal unsafe PromptForFamilyInstancePlacementOptions(object proxy)
        {
            // as leaves m_proxy null for an object of another type instead of throwing.
            m_proxy = proxy as PromptForFamilyInstancePlacementOptionsProxy;
        }

        internal unsafe PromptForFamilyInstancePlacementOptionsProxy getProxy()
        {
            return m_proxy;
        }

        internal unsafe PromptForFamilyInstancePlacementOptionsProxy getProxyAsPromptForFamilyInstancePlacementOptionsProxy()
        {
            return getProxy();
        }

        /// <summary>
        /// True comes from Dispose(), false from the finalizer.
        /// </summary>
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

    /// <summary>
    /// A proxy object that provides access to Revit's UIView elements.
    /// </summary>
    public partial class UIView : IDisposable
    {
        /// <summary>
        /// Proxy for the native view. It is null when the internal constructor received an object
        /// of another type.
        /// </summary>
        internal UIViewProxy m_proxy;

        /// <summary>
        /// Destructor which decrements the API reference counter.
        /// </summary>
        ~UIView()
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
                UIViewProxy proxy = m_proxy;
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
        /// The UIView object becomes invalid in the following cases:
        /// 
        /// 1. The view associated with this object is closed, for example, a 3D view.
        ///    
        /// 2. This object is associated with an Item Data, and the corresponding
        ///    Item Data is removed from Revit Ribbon.
        /// 
        /// 3. A method defined in this object or a method defined in an object related to this object, 
        ///    such as getting a related UIView object from a Wall, has been called and the operation is successful.
        ///    
        /// 4. The Dispose method defined in this class is called.
        ///    
        /// Calling a method on an invalid object raises an InvalidOperationException exception.
        /// </remarks>
        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid = getProxyAsUIViewProxy().IsValidObject;
                System.GC.KeepAlive(this);
                return isValid;
            }
        }


        internal unsafe UIView(object proxy)
        {
            // as leaves m_proxy null for an object of another type instead of throwing.
            m_proxy = proxy as UIViewProxy;
        }

        internal unsafe UIViewProxy getProxy()
        {
            return m_proxy;
        }

        internal unsafe UIViewProxy getProxyAsUIViewProxy()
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
