using System.ServiceModel;
using Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    /// <summary>
    /// A transport action: the binding and endpoint a proxy is created on.
    /// </summary>
    public interface IClientAction
    {
        string ActionName { get; }

        IClientBinding ClientBinding { get; }

        string GetNode(BaseClientAction.NodeType nodeType);

        bool HasViaNode();

        EndpointAddress GetEndpointAddress(string relativeAddress);

        void CustomizeChannelFactory<T>(ChannelFactory<T> channelFactory);

        IProxySecurityHelper CreateSecurityHelper();
    }
}
