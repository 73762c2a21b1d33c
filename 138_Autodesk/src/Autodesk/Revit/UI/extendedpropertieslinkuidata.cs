using System;
using System.Linq;

namespace Autodesk.Revit.UI
{
    #region Using directives for SWIG
    using Autodesk.Revit.Proxy.UI;
    #endregion

    /// <summary>
    /// Represents an internal construct of Revit UI used to transfer a data link between Revit and an extended properties dialog.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The objects of the class are intended to be modified and returned in the result of
    /// an implementing method IExtendedPropertiesLinkUIProvider.GetLinkData(),
    /// that is invoked by Revit resulting from an attempt to open the extended properties dialog initiated by a user.
    /// </para>
    /// </remarks>
    internal class ExtendedPropertiesLinkUIData : IDisposable
    {     
        /// <summary>
        /// This is null if the constructor got a proxy of a different type.
        /// </summary>
        internal ExtendedPropertiesLinkUIDataProxy m_proxy;

        #region Internal Constructor
        /// <exclude />
        internal ExtendedPropertiesLinkUIData(Object proxy)
        {
            // The "as" cast turns a mismatched proxy into null silently.
            m_proxy = proxy as ExtendedPropertiesLinkUIDataProxy;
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
                // Guards the release against the null left by a failed cast.
                if (m_proxy != null)
                {
                    m_proxy.Dispose();
                }
            }

            // Keeps the wrapper reachable until the release finishes.
            GC.KeepAlive(this);
        }
        #endregion

        #region Public Properties
        /// <summary>The selected dataset's lineage URN, filled in by the link dialog.</summary>
        public string LineageUrn { get; set; }

        /// <summary>The project the dataset belongs to.</summary>
        public string ProjectId { get; set; }

        /// <summary>The region of the document.</summary>
        public string Region { get; set; }

        /// <summary>
        /// Returns whether the ExtendedPropertiesLinkUIData is a valid object
        /// </summary>
        public System.Boolean IsValidObject
        {
            get
            {
                // Throws when the proxy is null, because nothing checks it first.
                System.Boolean value = getProxyAsExtendedPropertiesLinkUIDataProxy().IsValidObject;
                // Keeps this alive until the native property read returns.
                GC.KeepAlive(this);
                return value;
            }
        }
        #endregion

        #region Conversion from/to proxy
        /// <exclude />
        internal ExtendedPropertiesLinkUIDataProxy getProxy()
        {
            return m_proxy;
        }
        /// <exclude />
        internal ExtendedPropertiesLinkUIDataProxy getProxyAsExtendedPropertiesLinkUIDataProxy()
        {
            return getProxy() as ExtendedPropertiesLinkUIDataProxy;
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
                // Disposing with false leaves the proxy alive, since it is only released when
                // disposing is true.
                DisposeNative();
            }
        }


        /// <summary>
        /// Public dispose method to clean up unmanaged resources (if any)
        /// </summary>
        public void Dispose()
        {
            // Each call disposes the proxy again, so a second call depends on the proxy tolerating
            // it.
            Dispose(true);  // call the Dispose(bool) method above
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
