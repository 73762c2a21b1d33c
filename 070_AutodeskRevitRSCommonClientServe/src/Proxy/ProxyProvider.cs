namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel.Channels;
    using System.Threading;
    using Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions;
    using Autodesk.C4R.Model.Common.ClientServer.Proxy.Configurations;

    /// <summary>
    /// A class to provide cached or create non-cached proxies from the proxy manager provider.
    /// </summary>
    public class ProxyProvider : IDisposable
    {
        /// <summary>
        /// The lock object
        /// </summary>
        private static object lockObj = new object();

        /// <summary>
        /// The volatile instance of ProxyProvider 
        /// </summary>
        private static volatile ProxyProvider proxyProvider;

        /// <summary>
        /// The reader writer lock
        /// </summary>
        private ReaderWriterLockSlim rwl = new ReaderWriterLockSlim();

        /// <summary>
        /// Channel cache
        /// </summary>
        private Dictionary<string, IClientProxy> channelCache = new Dictionary<string, IClientProxy>();

        /// <summary>
        /// Proxy manager
        /// </summary>
        private IProxyManager proxyManager;

        /// <summary>
        /// Dispose flag
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxyProvider"/> class.
        /// </summary>
        /// <param name="serviceContracts">List of serviceContracts</param>
        private ProxyProvider(List<string> serviceContracts)
        {
            this.proxyManager = new ProxyManager(serviceContracts);
        }

        /// <summary>
        /// Gets the instance of Proxy Client.
        /// </summary>
        public static ProxyProvider Instance
        {
            get
            {
                // Double-checked locking: the volatile field lets the unlocked read see a fully
                // built instance, and the second check inside the lock stops two threads from both
                // creating one.
                if (proxyProvider == null)
                {
                    lock (lockObj)
                    {
                        if (proxyProvider == null)
                        {
                            // The singleton always registers only the model service contract;
                            // other contract types cannot be requested through this provider.
                            List<string> serviceContracts = new List<string>();
                            serviceContracts.Add("Autodesk.Revit.RS.Common.ClientServer.ServiceContract.Model.IModelService, Autodesk.C4R.Model.Common");
                            proxyProvider = new ProxyProvider(serviceContracts);
                        }
                    }
                }

                return proxyProvider;
            }
        }

        /// <summary>
        /// Get HttpHealth proxy
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="endpoint">EndpointElement object</param>
        /// <returns>A IclientProxy object</returns>
        public IClientProxy<T> GetHttpHealthProxy<T>(EndpointElement endpoint)
        {
            return this.proxyManager.GetProxy<T>(HttpHealthAction.GetAction(endpoint));
        }

        /// <summary>
        /// Get basic http stream proxy
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="endpoint">EndpointElement object</param>
        /// <returns>A IclientProxy object</returns>
        public IClientProxy<T> GetStreamedProxy<T>(EndpointElement endpoint)
        {
            // The single-argument overloads always use the channel cache, so callers share one
            // open channel per endpoint and contract.
            return this.GetStreamedProxy<T>(endpoint, true);
        }

        /// <summary>
        /// Get the streamed proxy with a cache flag
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="endpoint">EndpointElement object</param>
        /// <param name="useCache">Whether to use the channelCache</param>
        /// <returns>A IclientProxy object</returns>
        public IClientProxy<T> GetStreamedProxy<T>(EndpointElement endpoint, bool useCache)
        {
            if (useCache)
            {
                return this.GetChannelFromCache<T>(BasicHttpStreamAction.GetAction(endpoint));
            }

            // An uncached proxy is owned by the caller, who must dispose it; the provider does not
            // track it.
            return this.proxyManager.GetProxy<T>(BasicHttpStreamAction.GetAction(endpoint));
        }

        /// <summary>
        /// Get basic http buffer proxy
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="endpoint">EndpointElement object</param>
        /// <returns>A IclientProxy object</returns>
        public IClientProxy<T> GetBufferedProxy<T>(EndpointElement endpoint)
        {
            return this.GetBufferedProxy<T>(endpoint, true);
        }

        /// <summary>
        /// Get buffered proxy with a cache flag
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="endpoint">EndpointElement object</param>
        /// <param name="useCache">Whether to use the channelCache</param>
        /// <returns>A IclientProxy object</returns>
        public IClientProxy<T> GetBufferedProxy<T>(EndpointElement endpoint, bool useCache)
        {
            if (useCache)
            {
                return this.GetChannelFromCache<T>(BasicHttpBufferAction.GetAction(endpoint));
            }

            return this.proxyManager.GetProxy<T>(BasicHttpBufferAction.GetAction(endpoint));
        }

        /// <summary>
        /// Get proxy URI.
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="action">The action.</param>
        /// <returns>URI</returns>
        public Uri GetProxyUri<T>(IClientAction action)
        {
            // Create a relative address and call the end point
            string relativeAddress = this.proxyManager.GetRelativeAddressFromFactory(typeof(T));
            // Uses the same relative address as the factory, so the URI matches the one the proxy
            // would call.
            return action.GetEndpointAddress(relativeAddress).Uri;
        }

        /// <summary>
        /// Get basic http buffer long running proxy
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="endpoint">EndpointElement object</param>
        /// <returns>A IclientProxy object</returns>
        public IClientProxy<T> GetLongRunningBufferedProxy<T>(EndpointElement endpoint)
        {
            return this.GetLongRunningBufferedProxy<T>(endpoint, true);
        }

        /// <summary>
        /// Gets the long running buffered proxy.
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="endpoint">EndpointElement object</param>
        /// <param name="useCache">Whether to use the channelCache</param>
        /// <returns>A IclientProxy object</returns>
        public IClientProxy<T> GetLongRunningBufferedProxy<T>(EndpointElement endpoint, bool useCache)
        {
            if (useCache)
            {
                return this.GetChannelFromCache<T>(BasicHttpLongRunningBufferAction.GetAction(endpoint));
            }

            return this.proxyManager.GetProxy<T>(BasicHttpLongRunningBufferAction.GetAction(endpoint));
        }

        /// <summary>
        /// Get basic http fast proxy
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="endpoint">EndpointElement object</param>
        /// <returns>A IclientProxy object</returns>
        public IClientProxy<T> GetFastProxy<T>(EndpointElement endpoint)
        {
            return this.GetFastProxy<T>(endpoint, true);
        }

        /// <summary>
        /// Get the fast proxy with a cache flag
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="endpoint">EndpointElement object</param>
        /// <param name="useCache">Whether to use the channelCache</param>
        /// <returns>A IclientProxy object</returns>
        public IClientProxy<T> GetFastProxy<T>(EndpointElement endpoint, bool useCache)
        {
            if (useCache)
            {
                return this.GetChannelFromCache<T>(BasicHttpFastAction.GetAction(endpoint));
            }

            return this.proxyManager.GetProxy<T>(BasicHttpFastAction.GetAction(endpoint));
        }

        /// <summary>
        /// Clears the proxy cache.
        /// </summary>
        public void ClearProxyCache()
        {
            try
            {
                this.rwl.EnterWriteLock();
                // Every cached proxy is disposed before the cache is emptied; a proxy still held
                // by a caller becomes unusable and its Proxy getter then throws.
                foreach (KeyValuePair<string, IClientProxy> channel in this.channelCache)
                {
                    if (channel.Value != null)
                    {
                        channel.Value.Dispose();
                    }
                }

                this.channelCache.Clear();
            }
            finally
            {
                if (this.rwl.IsWriteLockHeld)
                {
                    this.rwl.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Perform the work to get the channel from the cache.
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="clientAction">Client action object</param>
        /// <returns>Client proxy</returns>
        private IClientProxy<T> GetChannelFromCache<T>(IClientAction clientAction)
        {
            // The key is computed before locking because it depends only on the action and type.
            string key = this.GetChannelKey<T>(clientAction);
            IClientProxy<T> result = null;
            
            try
            {
                this.rwl.EnterUpgradeableReadLock();
                if (this.channelCache.ContainsKey(key))
                {
                    IChannel channel = this.channelCache[key].Channel;

                    // A cached entry that is not in the Opened state is replaced rather than
                    // returned, so callers never get a closing, closed or faulted channel.
                    if (channel == null || !this.IsChannelOpen(channel))
                    {
                        // Upgrading is possible because this thread holds the upgradeable read
                        // lock, which no other thread can hold at the same time.
                        this.rwl.EnterWriteLock();

                        // Get rid of the existing unusable channel from the cache
                        this.channelCache[key].Dispose();
                        this.channelCache.Remove(key);
                    }
                }

                if (!this.channelCache.ContainsKey(key))
                {
                    // The write lock may already be held from the removal above, and
                    // ReaderWriterLockSlim does not allow taking it twice without recursion.
                    if (!this.rwl.IsWriteLockHeld)
                    {
                        this.rwl.EnterWriteLock();
                    }

                    IClientProxy<T> clientProxy = this.proxyManager.GetProxy<T>(clientAction, key);
                    // When the channel faults, the handler disposes it and removes its key, so the
                    // next request builds a fresh one.
                    clientProxy.FaultedClientProxy += this.HandleFaultedClientProxy;

                    // Add the new channel to the cache
                    this.channelCache.Add(key, clientProxy);
                }

                result = this.channelCache[key] as IClientProxy<T>;
            }
            finally
            {
                // Write lock is released before the upgradeable lock, matching the order they were
                // taken.
                if (this.rwl.IsWriteLockHeld)
                {
                    this.rwl.ExitWriteLock();
                }

                if (this.rwl.IsUpgradeableReadLockHeld)
                {
                    this.rwl.ExitUpgradeableReadLock();
                }
            }

            // The proxy was read while the lock was held, so later removals cannot affect this lookup.
            return result;
        }

        /// <summary>
        /// Handles the faulted client proxy
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Arguments of event</param>
        private void HandleFaultedClientProxy(object sender, EventArgs e)
        {
            try
            {
                // Try to close the channel
                IClientProxy clientProxy = (IClientProxy)sender;
                // Disposing first lets the channel close before the lock is taken, so no network
                // call happens under the write lock.
                clientProxy.Dispose();

                this.rwl.EnterWriteLock();
                // Removal is by the key the proxy was created with; a key that is already gone is
                // ignored by Remove.
                this.channelCache.Remove(clientProxy.ChannelKey);
            }
            finally
            {
                if (this.rwl.IsWriteLockHeld)
                {
                    this.rwl.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Takes a channel key and retrieves a client proxy from the cache.
        /// </summary>
        /// <typeparam name="T">The type of service</typeparam>
        /// <param name="clientAction">Client action object</param>
        /// <returns>A cache key consisting of the endpoint and type</returns>
        private string GetChannelKey<T>(IClientAction clientAction)
        {
            // The key combines the base endpoint address with the contract name, for example
            // "<address>:IModelService", so different contracts at one endpoint get separate
            // cached channels.
            return clientAction.GetEndpointAddress(string.Empty)?.ToString() + ":" + typeof(T).Name;
        }

        /// <summary>
        /// Determine if a channel is open.
        /// </summary>
        /// <param name="channel">The channel to check</param>
        /// <returns>True or false.</returns>
        private bool IsChannelOpen(IChannel channel)
        {
            bool isOpen = false;
            // Only Opened counts; Created and Opening are treated as not open and cause the entry
            // to be replaced.
            if (channel != null && channel.State == System.ServiceModel.CommunicationState.Opened)
            {
                isOpen = true;
            }

            return isOpen;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The lock is disposed before the cached channels; cached proxies are not
                    // disposed here, only by ClearProxyCache.
                    if (this.rwl != null)
                    {
                        this.rwl.Dispose();
                        this.rwl = null;
                    }

                    if (this.proxyManager != null)
                    {
                        this.proxyManager.Dispose();
                        this.proxyManager = null;
                    }
                }

                this.disposed = true;
            }
        }
    }
}
