namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Bindings
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// HttpHealthBinding class.
    /// </summary>
    public class HttpHealthBinding : AbstractClientBinding
    {
        /// <summary>
        /// Binding interface.
        /// </summary>
        private static IClientBinding binding = new HttpHealthBinding("httphealth");

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpHealthBinding"/> class.
        /// </summary>
        /// <param name="bindingName">The bindingName</param>
        private HttpHealthBinding(string bindingName)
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
        /// Get binding based on security helper
        /// </summary>
        /// <param name="securityHelper">The security helper</param>
        /// <returns>A binding object</returns>
        public override Binding GetBinding(IProxySecurityHelper securityHelper)
        {
            BasicHttpBinding binding = this.CreateBasicHttpBinding(securityHelper);

            binding.TransferMode = TransferMode.Buffered;
            // Same 6.25 MB buffered limits as the buffer preset; health calls differ only in the
            // shorter send timeout.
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
            // A health call that takes more than 60 seconds fails with a timeout.
            binding.SendTimeout = TimeSpan.FromSeconds(60.0);
            binding.ReceiveTimeout = TimeSpan.FromMinutes(10.0);

            return binding;
        }
    }
}
