using System;
using System.Linq;

namespace Autodesk.Revit.UI.Electrical
{
    #region Using directives for SWIG
    using Autodesk.Revit.Proxy.UI.Electrical;
    #endregion

    /// <summary>
    /// Represents a collection of ElectricalAnalyticalLoadCombinationUIDataItem objects.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Members of this class are not usable unless acquired form a proper methods of the IElectricalAnalyticalLoadCombinationCalculator type.
    /// </para>
    /// </remarks>
    internal class ElectricalAnalyticalLoadCombinationUIData : IDisposable
    {     
        /// <summary>
        /// The cast constructor can leave this null, while the parameterless constructor fills it
        /// from the marshalling module.
        /// </summary>
        internal ElectricalAnalyticalLoadCombinationUIDataProxy m_proxy;

        #region Internal Constructor
        /// <exclude />
        internal ElectricalAnalyticalLoadCombinationUIData(Object proxy)
        {
            // The "as" cast stores null for a proxy of another type instead of throwing.
            m_proxy = proxy as ElectricalAnalyticalLoadCombinationUIDataProxy;
        }
        /// <exclude />
        internal ElectricalAnalyticalLoadCombinationUIData()
        {
            // Creates a fresh native object owned by this wrapper and released on Dispose(true).
            m_proxy = OSPMarshallingModule.CreateElectricalAnalyticalLoadCombinationUIData();
            // Keeps the new wrapper reachable until the native creation and assignment are
            // complete.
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
                // Skips disposal when the cast constructor stored null.
                if (m_proxy != null)
                {
                    m_proxy.Dispose();
                }
            }

            // Holds this object alive until the proxy release returns.
            GC.KeepAlive(this);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns whether the ElectricalAnalyticalLoadCombinationUIData is a valid object
        /// </summary>
        public System.Boolean IsValidObject
        {
            get
            {
                // Dereferences the proxy without a null check, so it throws when the proxy is
                // null.
                System.Boolean value = getProxyAsElectricalAnalyticalLoadCombinationUIDataProxy().IsValidObject;
                // Prevents collection of the wrapper during the native validity query.
                GC.KeepAlive(this);
                return value;
            }
        }
        #endregion

        #region Conversion from/to proxy
        /// <exclude />
        internal ElectricalAnalyticalLoadCombinationUIDataProxy getProxy()
        {
            return m_proxy;
        }
        /// <exclude />
        internal ElectricalAnalyticalLoadCombinationUIDataProxy getProxyAsElectricalAnalyticalLoadCombinationUIDataProxy()
        {
            return getProxy() as ElectricalAnalyticalLoadCombinationUIDataProxy;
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
                // Passing false releases nothing, because the proxy is only disposed when
                // disposing is true.
                DisposeNative();
            }
        }


        /// <summary>
        /// Public dispose method to clean up unmanaged resources (if any)
        /// </summary>
        public void Dispose()
        {
            // Repeated Dispose calls dispose the proxy again each time.
            Dispose(true);  // call the Dispose(bool) method above
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
