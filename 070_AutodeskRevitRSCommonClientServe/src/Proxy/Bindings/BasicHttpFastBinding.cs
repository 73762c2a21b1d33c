namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Bindings
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// <see cref="BasicHttpFastBinding"/> class.
    /// </summary>
    public class BasicHttpFastBinding : AbstractClientBinding
    {
        /// <summary>
        /// Binding inteface
        /// </summary>
        private static IClientBinding binding = new BasicHttpFastBinding("basichttpfast");

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicHttpFastBinding"/> class.
        /// </summary>
        /// <param name="bindingName">The name of the binding</param>
        private BasicHttpFastBinding(string bindingName)
        {
            this.BindingName = bindingName;
        }

        /// <summary>
        /// Gets the binding.
        /// </summary>
        /// <value>
        /// The binding.
        /// </value>
        public static IClientBinding Binding
        {
            get
            {
                return binding;
            }
        }

        /// <summary>
        /// Get binding based on a specific security helper, this setup is for buffered transfers and short timeouts
        /// </summary>
        /// <param name="securityHelper">The security helper</param>
        /// <returns>A binding object</returns>
        public override Binding GetBinding(IProxySecurityHelper securityHelper)
        {
            BasicHttpBinding binding = this.CreateBasicHttpBinding(securityHelper);

            binding.TransferMode = TransferMode.Buffered;
            // Same 6.25 MB buffered limit as the buffer preset; MaxBufferSize must equal
            // MaxReceivedMessageSize in buffered mode.
            binding.MaxBufferSize = 6553600;
            binding.MaxBufferPoolSize = 6553600L;
            binding.MaxReceivedMessageSize = 6553600L;
            binding.ReaderQuotas.MaxArrayLength = 16384;
            binding.ReaderQuotas.MaxBytesPerRead = 4096;
            binding.ReaderQuotas.MaxDepth = 32;
            binding.ReaderQuotas.MaxNameTableCharCount = 16384;
            binding.ReaderQuotas.MaxStringContentLength = 30720;
            binding.OpenTimeout = TimeSpan.FromSeconds(60.0);
            binding.CloseTimeout = TimeSpan.FromSeconds(60.0);
            // A call that takes more than 10 seconds fails with a timeout; only short calls should
            // use this preset.
            binding.SendTimeout = TimeSpan.FromSeconds(10.0);
            // ReceiveTimeout of 10 seconds also limits how long the channel may stay idle before
            // it is faulted.
            binding.ReceiveTimeout = TimeSpan.FromSeconds(10.0);

            return binding;
        }
    }
}
