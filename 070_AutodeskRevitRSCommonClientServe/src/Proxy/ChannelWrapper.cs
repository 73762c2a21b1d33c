namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// An IDisposable channel wrapper class.
    /// </summary>
    /// <typeparam name="T">A service contract interface</typeparam>
    public class ChannelWrapper<T> : IChannelWrapper<T>, IDisposable
    {
        /// <summary>
        /// The client channel
        /// </summary>
        private T channel;

        /// <summary>
        /// Whether this class has been disposed or not.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelWrapper{T}"/> class.
        /// </summary>
        /// <param name="channel">The channel.</param>
        public ChannelWrapper(T channel)
        {
            // The cast to IChannel assumes T is a channel created by a WCF ChannelFactory; if T
            // does not implement IChannel the cast yields null and the state check throws.
            this.channel = channel;
            // Opening is skipped for a channel that is already opened or opening, so a wrapper can
            // take a channel that is already in use without a second Open.
            if((this.channel as IChannel).State != CommunicationState.Opened && (this.channel as IChannel).State != CommunicationState.Opening)
            {
                (this.channel as IChannel).Open();
            }
        }

        /// <summary>
        /// Gets or sets the proxy.
        /// </summary>
        /// <value>
        /// The proxy.
        /// </value>
        public T Proxy
        {
            get
            {
                return this.channel;
            }

            set
            {
                // The setter only takes effect while no channel is held; once a channel is set,
                // later assignments are ignored.
                if (this.channel == null || this.channel.Equals(default(T)))
                {
                    this.channel = value;
                    (this.channel as IChannel).Open();
                }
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
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (!this.disposed)
            {
                if (disposing)
                {
                    try
                    {
                        // Close sends a graceful shutdown; if it fails with a communication or
                        // timeout error the channel is aborted instead, so disposal does not throw
                        // for these expected network failures.
                        if (!this.channel.Equals(default(T)))
                        {
                            (this.channel as IChannel).Close();
                        }
                    }
                    catch (CommunicationException)
                    {
                        (this.channel as IChannel).Abort();
                    }
                    catch (TimeoutException)
                    {
                        (this.channel as IChannel).Abort();
                    }
                    catch (Exception)
                    {
                        (this.channel as IChannel).Abort();
                        // Other exceptions still abort the channel but are rethrown to the caller.
                        throw;
                    }
                    finally
                    {
                        // The channel reference is cleared even when Close or Abort throws, so the
                        // wrapper never hands out a closed channel afterwards.
                        this.channel = default(T);
                    }
                }

                this.disposed = true;
            }
        }
    }
}
