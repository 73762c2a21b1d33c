namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;
    using Autodesk.Revit.RS.Common.ClientServer.Helper.Exceptions;
    using Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions;

    /// <summary>
    /// The proxy manager class
    /// </summary>
    public class ProxyManager : IProxyManager
    {
        /// <summary>
        /// Reader writer lock
        /// </summary>
        private ReaderWriterLockSlim rwl = new ReaderWriterLockSlim();

        /// <summary>
        /// The proxy factory cache.
        /// </summary>
        private Dictionary<Type, IClientProxyFactory> proxyFactoryCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxyManager"/> class.
        /// </summary>
        /// <param name="serviceContracts">A list of service contracts to be considered</param>
        public ProxyManager(List<string> serviceContracts)
        {
            // Turn off 100-Continue because the REST services do not want the
            // try to handle the continue request.
            ServicePointManager.Expect100Continue = false;
            // These ServicePointManager settings are process-wide and affect every HTTP connection
            // in the application, not only these proxies.
            ServicePointManager.UseNagleAlgorithm = false;
            try
            {
                this.rwl.EnterWriteLock();
                this.proxyFactoryCache = new Dictionary<Type, IClientProxyFactory>();

                foreach (string name in serviceContracts)
                {
                    // Each name must be an assembly-qualified interface name; Type.GetType returns
                    // null for an unknown name and the next line then throws.
                    Type proxyType = Type.GetType(name);
                    // The leading "I" of the interface name is dropped; for IModelService this
                    // gives "/ModelService2015/ModelService.svc/".
                    string relativeAddress = proxyType.Name.Substring(1);
                    IClientProxyFactory clientProxyFactory = new ClientProxyFactory(this, "/" + relativeAddress + "2015/" + relativeAddress + ".svc/");
                    this.proxyFactoryCache.Add(proxyType, clientProxyFactory);
                }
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
        /// Gets the relative address from the factory.
        /// </summary>
        /// <param name="t">The type os service to retrieve from the factory</param>
        /// <returns>A string representation of the relative address.</returns>
        public string GetRelativeAddressFromFactory(Type t)
        {
            // Throws ProxyGenerationException if the type was not registered in the constructor.
            return this.GetClientProxyFactory(t).RelativeAddress;
        }

        /// <summary>
        /// Get client proxy
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="clientAction">ClientAction object</param>
        /// <param name="channelKey">Channel key</param>
        /// <returns>IclientProxy object</returns>
        public IClientProxy<T> GetProxy<T>(IClientAction clientAction, string channelKey)
        {
            IClientProxy<T> clientProxy = this.GetProxy<T>(clientAction);
            clientProxy.ChannelKey = channelKey;
            return clientProxy;
        }

        /// <summary>
        /// Get client proxy
        /// </summary>
        /// <typeparam name="T">Service contract interface</typeparam>
        /// <param name="clientAction">ClientAction object</param>
        /// <returns>IclientProxy object</returns>
        public IClientProxy<T> GetProxy<T>(IClientAction clientAction)
        {
            // We have a factory for a specific service here.
            IClientProxyFactory factory = this.GetClientProxyFactory(typeof(T));
            // The factory for T is looked up by the contract type, so T must be one of the
            // contracts given to the constructor.
            return factory.GetProxy<T>(clientAction);
        }

        /// <summary>
        /// Perform the work to get the client proxy factory
        /// </summary>
        /// <param name="t">Proxy type</param>
        /// <returns>ClientProxyFactory object</returns>
        public IClientProxyFactory GetClientProxyFactory(Type t)
        {
            IClientProxyFactory factory;

            try
            {
                this.rwl.EnterReadLock();
                // The cache is only filled in the constructor, so a read lock is enough here.
                if (!this.proxyFactoryCache.TryGetValue(t, out factory))
                {
                    throw new ProxyGenerationException("Could not locate a client proxy factory of type " + t.FullName);
                }
            }
            finally
            {
                if (this.rwl.IsReadLockHeld)
                {
                    this.rwl.ExitReadLock();
                }
            }

            return factory;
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
            // Unlike the other classes, there is no disposed flag, so a second call finds the
            // cache and lock already null and does nothing.
            if (disposing)
            {
                if (this.proxyFactoryCache != null)
                {
                    foreach (KeyValuePair<Type, IClientProxyFactory> proxyCache in this.proxyFactoryCache)
                    {
                        IClientProxyFactory factory = proxyCache.Value;
                        if (factory != null)
                        {
                            factory.Dispose();
                            factory = null;
                        }
                    }

                    this.proxyFactoryCache = null;
                }

                if (this.rwl != null)
                {
                    this.rwl.Dispose();
                    this.rwl = null;
                }
            }
        }
    }
}
