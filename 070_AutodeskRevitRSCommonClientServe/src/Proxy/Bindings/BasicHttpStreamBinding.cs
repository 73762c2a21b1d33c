namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Bindings
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Basic Http stream binding class.
    /// </summary>
    public class BasicHttpStreamBinding : AbstractClientBinding
    {
        /// <summary>
        /// Binding interface.
        /// </summary>
        private static IClientBinding binding = new BasicHttpStreamBinding("basichttpstream");

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicHttpStreamBinding"/> class.
        /// </summary>
        /// <param name="bindingName">Name of the binding</param>
        private BasicHttpStreamBinding(string bindingName)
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
        /// Get binding based on security helper, this setup is for streamed transfers
        /// </summary>
        /// <param name="securityHelper">The security helper</param>
        /// <returns>A binding object for streaming</returns>
        public override Binding GetBinding(IProxySecurityHelper securityHelper)
        {
            BasicHttpBinding binding = this.CreateBasicHttpBinding(securityHelper);

            // In streamed mode only headers are buffered, so MaxBufferSize can be far smaller than
            // MaxReceivedMessageSize.
            binding.TransferMode = TransferMode.Streamed;
            binding.MaxBufferSize = 655360;
            binding.MaxBufferPoolSize = 655360L;
            // 6147483647 bytes is about 5.7 GB; the value needs the long type because it exceeds
            // Int32.MaxValue.
            binding.MaxReceivedMessageSize = 6147483647L;
            binding.ReaderQuotas.MaxArrayLength = 16384;
            binding.ReaderQuotas.MaxBytesPerRead = 4096;
            binding.ReaderQuotas.MaxDepth = 32;
            binding.ReaderQuotas.MaxNameTableCharCount = 16384;
            binding.ReaderQuotas.MaxStringContentLength = 30720;
            binding.OpenTimeout = TimeSpan.FromSeconds(60.0);
            binding.CloseTimeout = TimeSpan.FromSeconds(60.0);
            // Nine hours allows very large uploads over slow links before the send times out.
            binding.SendTimeout = TimeSpan.FromHours(9.0);
            binding.ReceiveTimeout = TimeSpan.FromMinutes(10.0);

            return binding;
        }
    }
}
