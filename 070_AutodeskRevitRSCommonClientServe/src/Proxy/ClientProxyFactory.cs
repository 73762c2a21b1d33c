namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading;
    using Autodesk.Revit.RS.Common.ClientServer.Helper.Exceptions;
    using Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions;

    /// <summary>
    /// Client proxy factory class.
    /// </summary>
    internal class ClientProxyFactory : IClientProxyFactory
    {
        /// <summary>
        /// Param for disposed or not.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The reader writer lock
        /// </summary>
        private ReaderWriterLockSlim rwl = new ReaderWriterLockSlim();

        /// <summary>
        /// Param for IProxyManager interface.
        /// </summary>
        private readonly IProxyManager proxyManager;

        /// <summary>
        /// Param for the relative address.
        /// </summary>
        private readonly string relativeAddress;

        /// <summary>
        /// The channel factory cache
        /// </summary>
        private Dictionary<string, IChannelFactory> channelFactoryCache = new Dictionary<string, IChannelFactory>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProxyFactory"/> class
        /// </summary>
        /// <param name="proxyManager">IProxyManager interface</param>
        /// <param name="relativeAddress">Relative address</param>
        public ClientProxyFactory(IProxyManager proxyManager, string relativeAddress)
        {
            this.proxyManager = proxyManager;
            this.relativeAddress = relativeAddress;
        }

        /// <summary>
        /// Gets the relative address.
        /// </summary>
        public string RelativeAddress
        {
            get
            {
                return this.relativeAddress;
            }
        }

        /// <summary>
        /// Gets a proxy instance for a specific client action.
        /// </summary>
        /// <typeparam name="T">A service contract interface</typeparam>
        /// <param name="clientAction">Client action for getting the proxy</param>
        /// <returns>IClientProxy instance</returns>
        public IClientProxy<T> GetProxy<T>(IClientAction clientAction)
        {
            IClientProxy<T> clientProxy = null;
            try
            {
                EndpointAddress endpointAddress = clientAction.GetEndpointAddress(this.relativeAddress);
                // Building the key also creates and caches the channel factory if needed, so the
                // dictionary lookup below always finds an entry.
                string factoryKey = this.CreateFactoryKey<T>(clientAction, endpointAddress);
                T proxy = default(T);

                // One ChannelFactory is shared per key and only a new channel is created per call,
                // because building a factory with its binding is the costly step.
                ChannelFactory<T> channelFactory;
                this.rwl.EnterReadLock();
                try
                {
                    channelFactory = this.channelFactoryCache[factoryKey] as ChannelFactory<T>;
                }
                finally
                {
                    this.rwl.ExitReadLock();
                }

                proxy = channelFactory.CreateChannel();

                clientProxy = this.CreateClientProxy<T>(proxy);
            }
            catch(Exception e)
            {
                // Any failure, including a missing cache entry or a failed Open in the wrapper, is
                // reported as a ProxyGenerationException wrapping the cause.
                throw new ProxyGenerationException("A problem occurred generating a proxy for the client action, " + clientAction.ToString(), e);
            }

            return clientProxy;
        }

        /// <summary>
        /// Create a key for the factory
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="clientAction">ClientAction object</param>
        /// <param name="hostEndpointAddress">The host end point address</param>
        /// <returns>A factory key with format <![CDATA[<URI>:<Node>]]></returns>
        private string CreateFactoryKey<T>(IClientAction clientAction, EndpointAddress hostEndpointAddress)
        {
            try
            {
                // Key format is the endpoint URI, with ":" and the via node appended when there is
                // one, so the same address reached through different via nodes gets separate
                // factories.
                string factoryKey = hostEndpointAddress.Uri.OriginalString + (clientAction.HasViaNode() ? ":" + clientAction.GetNode(BaseClientAction.NodeType.ViaNode) : string.Empty);

                // An upgradeable read lets readers share the check while only one thread at a time
                // can move to the write lock and add a factory.
                this.rwl.EnterUpgradeableReadLock();

                if (!this.channelFactoryCache.ContainsKey(factoryKey))
                {
                    // Only one thread can hold the upgradeable lock, so no other thread can add
                    // the same key between the check and the Add.
                    this.rwl.EnterWriteLock();
                    IProxySecurityHelper securityHelper = clientAction.CreateSecurityHelper();
                    ChannelFactory<T> channelFactory = new ChannelFactory<T>(clientAction.ClientBinding.GetBinding(securityHelper), hostEndpointAddress);
                    clientAction.CustomizeChannelFactory(channelFactory);
                    this.channelFactoryCache.Add(factoryKey, channelFactory);
                }

                return factoryKey;
            }
            catch(Exception)
            {
                // The original exception is not attached; only the client action text identifies
                // the failure.
                throw new ProxyGenerationException("A problem occurred generating factory key for the client action, " + clientAction.ToString());
            }
            finally
            {
                // The write lock must be released before the upgradeable lock, the reverse of the
                // order in which they were taken.
                if (this.rwl.IsWriteLockHeld)
                {
                    this.rwl.ExitWriteLock();
                }

                if (this.rwl.IsUpgradeableReadLockHeld)
                {
                    this.rwl.ExitUpgradeableReadLock();
                }
            }
        }

        /// <summary>
        /// Instantiates a ClientProxy instance for the specified service.
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="channel">A communication channel to use within the proxy</param>
        /// <returns>An IClientProxy instance</returns>
        private IClientProxy<T> CreateClientProxy<T>(T channel)
        {
            // The wrapper opens the channel on construction, so the returned proxy is ready to
            // use.
            return new ClientProxy<T>(new ChannelWrapper<T>(channel));
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The cached channel factories are not closed here; only the lock is released.
                    if (this.rwl != null)
                    {
                        this.rwl.Dispose();
                        this.rwl = null;
                    }
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
