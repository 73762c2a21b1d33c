using System;
using System.Linq;

namespace Autodesk.Revit.UI
{
    #region Using directives for SWIG
    using Autodesk.Revit.Proxy.UI;
    #endregion

    /// <summary>
    /// Provides settings and options related to opening an external data command.
    /// </summary>
    public class ExternalDataManagerCommand : IDisposable
    {     
        /// <summary>
        /// This is null if the internal constructor receives a proxy of another type.
        /// </summary>
        internal ExternalDataManagerCommandProxy m_proxy;

        #region Internal Constructor
        /// <exclude />
        internal ExternalDataManagerCommand(Object proxy)
        {
            // The "as" cast stores null on a type mismatch instead of throwing.
            m_proxy = proxy as ExternalDataManagerCommandProxy;
        }
        #endregion

        #region Public Constructors
        /// <summary>
        /// Constructs an ExternalDataManagerCommand for a given external data manager command id.
        /// </summary>
        /// <param name="id">The external data manager command id.</param>
        public ExternalDataManagerCommand(ExternalDataManagerCommandId id)
        {
            // Creates a new native command from the id. The wrapper owns it and releases it on
            // Dispose(true).
            m_proxy = OSPMarshallingModule.CreateExternalDataManagerCommand(id);
            // Keeps the wrapper alive until the native creation and field assignment finish.
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other">The ExternalDataManagerCommand to copy from.</param>
        public ExternalDataManagerCommand(ExternalDataManagerCommand other)
        {
            // Creates a separate native command from other, owned and released by this wrapper.
            m_proxy = OSPMarshallingModule.CreateExternalDataManagerCommand(other);
            // Keeps the new wrapper reachable until the copy has been created and stored.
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

            // Keeps this object alive until the release has finished.
            GC.KeepAlive(this);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns whether the ExternalDataManagerCommand is a valid object
        /// </summary>
        public System.Boolean IsValidObject
        {
            get
            {
                // Throws on a null proxy, since nothing checks it first.
                System.Boolean value = getProxyAsExternalDataManagerCommandProxy().IsValidObject;
                // Prevents collection of the wrapper during the native call.
                GC.KeepAlive(this);
                return value;
            }
        }
        #endregion

        public ExternalDataManagerCommandId Id { get => getProxy().Id; set => getProxy().Id = value; }
        public string Name { get => getProxy().Name; set => getProxy().Name = value; }
        public bool Executable { get => getProxy().Executable; set => getProxy().Executable = value; }
        public bool SupportMultiItems { get => getProxy().SupportMultiItems; set => getProxy().SupportMultiItems = value; }

        /// <summary>Registers a copy of the command with the external data manager; a later registration of the same id replaces it.</summary>
        public static void RegisterCommand(ExternalDataManagerCommand command)
        {
            var registered = ExternalDataManagerCommandProxy.Registered;
            registered.RemoveAll(c => c.Id == command.Id);
            registered.Add(new ExternalDataManagerCommand(command).getProxy());
        }

        #region Conversion from/to proxy
        /// <exclude />
        internal ExternalDataManagerCommandProxy getProxy()
        {
            return m_proxy;
        }
        /// <exclude />
        internal ExternalDataManagerCommandProxy getProxyAsExternalDataManagerCommandProxy()
        {
            return getProxy() as ExternalDataManagerCommandProxy;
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
                // The false path leaves the proxy undisposed, because only the true branch
                // disposes it.
                DisposeNative();
            }
        }


        /// <summary>
        /// Public dispose method to clean up unmanaged resources (if any)
        /// </summary>
        public void Dispose()
        {
            // Repeated calls dispose the proxy again each time.
            Dispose(true);  // call the Dispose(bool) method above
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
