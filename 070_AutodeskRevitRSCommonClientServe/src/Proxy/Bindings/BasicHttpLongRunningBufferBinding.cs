namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Bindings
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Basic Http Long Running Buffer binding class.
    /// </summary>
    public class BasicHttpLongRunningBufferBinding : AbstractClientBinding
    {
        /// <summary>
        /// Binding interface.
        /// </summary>
        private static IClientBinding binding = new BasicHttpLongRunningBufferBinding("basichttplongrunningbuffer");

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicHttpLongRunningBufferBinding"/> class.
        /// </summary>
        /// <param name="bindingName">The name of the binding</param>
        private BasicHttpLongRunningBufferBinding(string bindingName)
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
        /// Get binding based on a specific security helper
        /// </summary>
        /// <param name="securityHelper">The security helper</param>
        /// <returns>A binding object</returns>
        public override Binding GetBinding(IProxySecurityHelper securityHelper)
        {
            BasicHttpBinding binding = this.CreateBasicHttpBinding(securityHelper);

            binding.TransferMode = TransferMode.Buffered;
            // Same 6.25 MB buffered limit as the other buffered presets, so MaxBufferSize and
            // MaxReceivedMessageSize stay equal.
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
            // A 30-minute send timeout is what sets this preset apart from the buffer preset with
            // its 5 minutes; other limits are identical.
            binding.SendTimeout = TimeSpan.FromMinutes(30.0);
            binding.ReceiveTimeout = TimeSpan.FromMinutes(10.0);

            return binding;
        }
    }
}
