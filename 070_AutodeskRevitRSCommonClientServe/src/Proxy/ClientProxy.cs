namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Autodesk.Revit.RS.Common.ClientServer.Helper.Exceptions;

    /// <summary>
    /// Class for client server proxy object.
    /// </summary>
    /// <typeparam name="T">A WCF interface</typeparam>
    public class ClientProxy<T> : IClientProxy<T>
    {
        /// <summary>
        /// Param for disposed or not.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Param for the IChannelWrapper interface.
        /// </summary>
        private IChannelWrapper<T> channelWrapper;

        /// <summary>
        /// Param for the channel key.
        /// </summary>
        private string channelKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProxy{T}"/> class.
        /// </summary>
        /// <param name="channelWrapper">Param for the IChannelWrapper interface</param>
        public ClientProxy(IChannelWrapper<T> channelWrapper)
        {
            // The Faulted subscription is made once here; a faulted channel is then closed or
            // aborted and FaultedClientProxy is raised.
            this.channelWrapper = channelWrapper;
            (this.channelWrapper.Proxy as IChannel).Faulted += this.HandleFaultedChannel;
        }

        /// <summary>
        /// FaultedClientProxy
        /// </summary>
        public event EventHandler FaultedClientProxy;

        /// <summary>
        /// Gets the proxy.
        /// </summary>
        public T Proxy
        {
            get
            {
                if (this.channelWrapper != null)
                {
                    return this.channelWrapper.Proxy;
                }
                else
                {
                    // After Dispose the wrapper is null, so reading Proxy throws rather than
                    // returning a dead channel; the message carries the channel key to identify
                    // which cached entry was used.
                    throw new ProxyGenerationException("Channel has been disposed [" + this.channelKey + "].");
                }
            }
        }

        /// <summary>
        /// Gets or sets the channel key.
        /// </summary>
        public string ChannelKey
        {
            get
            {
                return this.channelKey;
            }

            set
            {
                this.channelKey = value;
            }
        }

        /// <summary>
        /// Gets the channel.
        /// </summary>
        public IChannel Channel
        {
            get
            {
                if (this.channelWrapper != null)
                {
                    return this.channelWrapper.Proxy as IChannel;
                }

                // Returns null after disposal; callers treat null as an unusable channel.
                return null;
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

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">True, if disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Disposing the wrapper closes or aborts the channel; the reference is dropped
                    // so Proxy and Channel report disposal afterwards.
                    if (this.channelWrapper != null)
                    {
                        this.channelWrapper.Dispose();
                        this.channelWrapper = null;
                    }
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Called when [faulted client proxy].
        /// </summary>
        protected virtual void OnFaultedClientProxy()
        {
            if (this.FaultedClientProxy != null)
            {
                // Subscribers such as the provider cache use this to drop the faulted proxy.
                this.FaultedClientProxy(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Checks if there is a communication channel currently established and handles the faulted state.
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Arguments of event</param>
        private void HandleFaultedChannel(object sender, EventArgs e)
        {
            // A faulted channel cannot be reused, so it is closed or aborted here before listeners
            // are told.
            try
            {
                (sender as IChannel)?.Close();
            }
            catch (CommunicationException)
            {
                (sender as IChannel).Abort();
            }
            catch (TimeoutException)
            {
                (sender as IChannel).Abort();
            }
            catch (Exception)
            {
                (sender as IChannel).Abort();
                throw;
            }
            finally
            {
                // Listeners are notified even when closing throws, so a cache is always told to
                // drop the entry.
                this.OnFaultedClientProxy();
            }
        }
    }
}
