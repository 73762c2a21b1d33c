using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    /// <summary>
    /// The transport security of a binding: none for http, TLS otherwise.
    /// </summary>
    public interface IProxySecurityHelper
    {
        BasicHttpSecurity GetSecurityModeForBasicHttpBinding();

        SslStreamSecurityBindingElement CreateSslStreamSecurityBindingElement();
    }
}
