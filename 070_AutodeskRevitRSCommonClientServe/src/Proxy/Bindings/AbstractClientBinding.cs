namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Bindings
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Client binding abstract class.
    /// </summary>
    public abstract class AbstractClientBinding : IClientBinding
    {
        /// <summary>
        /// Binding name
        /// </summary>
        private string bindingName;

        /// <summary>
        /// Gets or sets the name of the binding.
        /// </summary>
        /// <value>
        /// The name of the binding.
        /// </value>
        public string BindingName
        {
            get
            {
                return this.bindingName;
            }

            set
            {
                this.bindingName = value;
            }
        }

        /// <summary>
        /// Get binding based on a specific security helper
        /// </summary>
        /// <param name="securityHelper">The security helper</param>
        /// <returns>A binding object</returns>
        public abstract Binding GetBinding(IProxySecurityHelper securityHelper);

        /// <summary>
        /// Creates the basic HTTP binding.
        /// </summary>
        /// <param name="securityHelper">The security helper.</param>
        /// <returns>A Basic Http Binding</returns>
        protected BasicHttpBinding CreateBasicHttpBinding(IProxySecurityHelper securityHelper)
        {
            // Security is set from the helper first, so the same binding settings serve secure and
            // unsecured endpoints.
            BasicHttpBinding httpBinding = new BasicHttpBinding
            {
                Security = securityHelper.GetSecurityModeForBasicHttpBinding()
            };

            // The name lets callers tell the preset bindings apart, for example "basichttpbuffer".
            httpBinding.Name = this.BindingName;
            return httpBinding;
        }
    }
}
