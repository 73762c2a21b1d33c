using System.ServiceModel.Channels;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    /// <summary>
    /// A named WCF binding, secured by the helper it is given.
    /// </summary>
    public interface IClientBinding
    {
        string BindingName { get; }

        Binding GetBinding(IProxySecurityHelper securityHelper);
    }
}
