using System;
using System.Linq;

namespace Autodesk.Revit.UI
{
    #region Using directives for SWIG
    using Autodesk.Revit.Proxy.UI;
    #endregion

    /// <summary>
    /// Represents a ExternalDataManagerDataItem.
    /// </summary>
    /// <remarks>
    /// The element of this class is read-only and immutable.
    /// </remarks>
    public class ExternalDataManagerDataItem : IDisposable
    {     
        /// <summary>
        /// This is null if the internal constructor gets a proxy of a different type.
        /// </summary>
        internal ExternalDataManagerDataItemProxy m_proxy;

        #region Internal Constructor
        /// <exclude />
        internal ExternalDataManagerDataItem(Object proxy)
        {
            // Type mismatches yield null here instead of an exception.
            m_proxy = proxy as ExternalDataManagerDataItemProxy;
        }
        #endregion

        #region Public Constructors
        /// <summary>
        /// Constructs an ExternalDataManagerDataItem for a given external data manager data item id.
        /// </summary>
        /// <param name="id">The external data manager data item id.</param>
        public ExternalDataManagerDataItem(ExternalDataManagerDataItemId id)
        {
            // Creates a native item from the id. This wrapper owns it and releases it on
            // Dispose(true).
            m_proxy = OSPMarshallingModule.CreateExternalDataManagerDataItem(id);
            // Keeps the wrapper alive until the native item has been created and stored.
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other">The ExternalDataManagerDataItem to copy from.</param>
        public ExternalDataManagerDataItem(ExternalDataManagerDataItem other)
        {
            // Creates this wrapper's own native item from other. Disposing this one is independent
            // of disposing other.
            m_proxy = OSPMarshallingModule.CreateExternalDataManagerDataItem(other);
            // Keeps this wrapper reachable until construction of the copy completes.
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

            // Holds the wrapper alive until the release returns.
            GC.KeepAlive(this);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns whether the ExternalDataManagerDataItem is a valid object
        /// </summary>
        public System.Boolean IsValidObject
        {
            get
            {
                // Throws when the proxy is null, because there is no guard.
                System.Boolean value = getProxyAsExternalDataManagerDataItemProxy().IsValidObject;
                // Keeps the wrapper alive while validity is read natively.
                GC.KeepAlive(this);
                return value;
            }
        }
        #endregion

        /// <summary>The id of the item.</summary>
        public ExternalDataManagerDataItemId GetId() => getProxy().ItemId;
        public string Name { get => getProxy().Name; set => getProxy().Name = value; }
        public string Path { get => getProxy().Path; set => getProxy().Path = value; }
        public int Size { get => getProxy().Size; set => getProxy().Size = value; }
        public Autodesk.Revit.DB.LinkedFileStatus Status { get => getProxy().Status; set => getProxy().Status = value; }
        public string ReferenceType { get => getProxy().ReferenceType; set => getProxy().ReferenceType = value; }
        public string PathType { get => getProxy().PathType; set => getProxy().PathType = value; }
        public string Resolution { get => getProxy().Resolution; set => getProxy().Resolution = value; }
        public string Version { get => getProxy().Version; set => getProxy().Version = value; }
        public string LocalAlias { get => getProxy().LocalAlias; set => getProxy().LocalAlias = value; }
        public int Count { get => getProxy().Count; set => getProxy().Count = value; }
        public int PositionsNotSaved { get => getProxy().PositionsNotSaved; set => getProxy().PositionsNotSaved = value; }
        public string ScenarioName { get => getProxy().ScenarioName; set => getProxy().ScenarioName = value; }

        #region Conversion from/to proxy
        /// <exclude />
        internal ExternalDataManagerDataItemProxy getProxy()
        {
            return m_proxy;
        }
        /// <exclude />
        internal ExternalDataManagerDataItemProxy getProxyAsExternalDataManagerDataItemProxy()
        {
            return getProxy() as ExternalDataManagerDataItemProxy;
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
                // Disposing with false leaves the proxy in place, since it is only released when
                // disposing is true.
                DisposeNative();
            }
        }


        /// <summary>
        /// Public dispose method to clean up unmanaged resources (if any)
        /// </summary>
        public void Dispose()
        {
            // Each call disposes the proxy again, so a second call relies on the proxy tolerating
            // that.
            Dispose(true);  // call the Dispose(bool) method above
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
