using System;
using System.Linq;

namespace Autodesk.Revit.UI
{
    #region Using directives for SWIG
    using Autodesk.Revit.Proxy.UI;
    #endregion

    /// <summary>
    /// Represents a ExternalDataManagerDataItemId.
    /// </summary>
    /// <remarks>
    /// The element of this class is read-only and immutable.
    /// </remarks>
    public class ExternalDataManagerDataItemId : IDisposable
    {     
        /// <summary>
        /// This is null if the internal constructor receives a proxy of a different type.
        /// </summary>
        internal ExternalDataManagerDataItemIdProxy m_proxy;

        #region Internal Constructor
        /// <exclude />
        internal ExternalDataManagerDataItemId(Object proxy)
        {
            // The "as" cast stores null for a mismatched type instead of throwing.
            m_proxy = proxy as ExternalDataManagerDataItemIdProxy;
        }
        #endregion

        #region Public Constructors
        /// <summary>
        /// Constructs a new ExternalDataManagerDataItemId.
        /// </summary>
        /// <param name="id">The id value.</param>
        public ExternalDataManagerDataItemId(long id)
        {
            // Creates a native id holding the given 64-bit value, owned by this wrapper.
            m_proxy = OSPMarshallingModule.CreateExternalDataManagerDataItemId(id);
            // Keeps the wrapper alive until the native id has been created and stored.
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other">The ExternalDataManagerDataItemId to copy from.</param>
        public ExternalDataManagerDataItemId(ExternalDataManagerDataItemId other)
        {
            // Creates this wrapper's own native id from other. Disposing this one is independent
            // of disposing other.
            m_proxy = OSPMarshallingModule.CreateExternalDataManagerDataItemId(other);
            // Keeps this wrapper reachable until the copy has been created and stored.
            GC.KeepAlive(this);
        }
        #endregion

        #region Protected Members
        /// <summary>
        /// Releases the unmanaged resources used by an APIObject and optionally releases the managed resources
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void ReleaseUnmanagedResources(System.Boolean disposing)
        {
            if (disposing)
            {
                // Skips disposal when no proxy was stored.
                if (m_proxy != null)
                {
                    m_proxy.Dispose();
                }
            }

            // Keeps the wrapper reachable until the release completes.
            GC.KeepAlive(this);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns whether the ExternalDataManagerDataItemId is a valid object
        /// </summary>
        public System.Boolean IsValidObject
        {
            get
            {
                // Throws on a null proxy, because there is no guard.
                System.Boolean value = getProxyAsExternalDataManagerDataItemIdProxy().IsValidObject;
                // Prevents collection of the wrapper during the native query.
                GC.KeepAlive(this);
                return value;
            }
        }
        #endregion

        /// <summary>The id value.</summary>
        public long Id => getProxy().Id;

        #region Conversion from/to proxy
        /// <exclude />
        internal ExternalDataManagerDataItemIdProxy getProxy()
        {
            return m_proxy;
        }
        /// <exclude />
        internal ExternalDataManagerDataItemIdProxy getProxyAsExternalDataManagerDataItemIdProxy()
        {
            return getProxy() as ExternalDataManagerDataItemIdProxy;
        }
        #endregion

        #region IDisposable Members
        private void DisposeManaged()
        {
            ReleaseUnmanagedResources(true);
            GC.SuppressFinalize(this);
        }

        private void DisposeNative()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// Dispose pattern method to clean up unmanaged resources (if any)
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(System.Boolean disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                // Nothing is released on the false path, because only disposing=true disposes the
                // proxy.
                DisposeNative();
            }
        }


        /// <summary>
        /// Public dispose method to clean up unmanaged resources (if any)
        /// </summary>
        public void Dispose()
        {
            // Every call disposes the proxy again, so repeated calls depend on the proxy accepting
            // that.
            Dispose(true);  // call the Dispose(bool) method above
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
