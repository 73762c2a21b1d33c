namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Class for the secure proxy security helper.
    /// </summary>
    public class SecureProxySecurityHelper : IProxySecurityHelper
    {
        /// <summary>
        /// Get security binding mode for basic HTTP binding
        /// </summary>
        /// <returns>A security object</returns>
        public BasicHttpSecurity GetSecurityModeForBasicHttpBinding()
        {
            BasicHttpSecurity security = new BasicHttpSecurity();
            // Transport security means HTTPS with no client or proxy credentials; the server is
            // authenticated only by its certificate.
            security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            security.Mode = BasicHttpSecurityMode.Transport;
            return security;
        }

        /// <summary>
        /// Creates the SSL stream security binding element.
        /// </summary>
        /// <returns>Get SSL stream security binding element.</returns>
        public SslStreamSecurityBindingElement CreateSslStreamSecurityBindingElement()
        {
            // Only server authentication is done; the client sends no certificate.
            return new SslStreamSecurityBindingElement()
            {
                RequireClientCertificate = false,
            };
        }
    }
}
