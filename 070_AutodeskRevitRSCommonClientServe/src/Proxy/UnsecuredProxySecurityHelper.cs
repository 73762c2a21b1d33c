namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Class for the unsecured proxy security helper.
    /// </summary>
    public class UnsecuredProxySecurityHelper : IProxySecurityHelper
    {
        /// <summary>
        /// Get security binding mode for basic HTTP binding
        /// </summary>
        /// <returns>basic HTTP security model</returns>
        public BasicHttpSecurity GetSecurityModeForBasicHttpBinding()
        {
            BasicHttpSecurity security = new BasicHttpSecurity();
            // Mode None means plain HTTP with no message or transport security, so the endpoint
            // address must use http rather than https.
            security.Mode = BasicHttpSecurityMode.None;
            return security;
        }

        /// <summary>
        /// Creates the SSL stream security binding element.
        /// </summary>
        /// <returns>Get SSL stream security binding element.</returns>
        public SslStreamSecurityBindingElement CreateSslStreamSecurityBindingElement()
        {
            // Callers must handle null, since no SSL element applies to an unsecured transport.
            return null;
        }
    }
}
