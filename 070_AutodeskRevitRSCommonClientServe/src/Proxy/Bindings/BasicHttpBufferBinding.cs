namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Bindings
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Basic Http Buffer binding class
    /// </summary>
    public class BasicHttpBufferBinding : AbstractClientBinding
    {
        /// <summary>
        /// Binding
        /// </summary>
        private static IClientBinding binding = new BasicHttpBufferBinding("basichttpbuffer");

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicHttpBufferBinding"/> class.
        /// </summary>
        /// <param name="bindingName">The name of the binding</param>
        private BasicHttpBufferBinding(string bindingName)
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
        /// Get binding based on a specific security helper, this setup is for buffered transfers
        /// </summary>
        /// <param name="securityHelper">The security helper</param>
        /// <returns>A binding object</returns>
        public override Binding GetBinding(IProxySecurityHelper securityHelper)
        {
            BasicHttpBinding binding = this.CreateBasicHttpBinding(securityHelper);

            binding.TransferMode = TransferMode.Buffered;
            // 6553600 bytes is 6.25 MB; in buffered mode the whole message must fit, so
            // MaxBufferSize has to equal MaxReceivedMessageSize.
            binding.MaxBufferSize = 6553600;
            binding.MaxBufferPoolSize = 6553600L;
            binding.MaxReceivedMessageSize = 6553600L;
            binding.ReaderQuotas.MaxArrayLength = 16384;
            binding.ReaderQuotas.MaxBytesPerRead = 4096;
            binding.ReaderQuotas.MaxDepth = 32;
            binding.ReaderQuotas.MaxNameTableCharCount = 16384;
            // Strings in a message longer than 30720 characters are rejected by the reader quota
            // even if the message fits.
            binding.ReaderQuotas.MaxStringContentLength = 30720;
            binding.OpenTimeout = TimeSpan.FromSeconds(60.0);
            binding.CloseTimeout = TimeSpan.FromSeconds(60.0);
            // Sending may take up to 5 minutes per call, longer than the fast and health presets.
            binding.SendTimeout = TimeSpan.FromMinutes(5.0);
            binding.ReceiveTimeout = TimeSpan.FromMinutes(10.0);

            return binding;
        }
    }
}
