/*
 * Base for client actions that pair a configured endpoint with a binding and derive WCF endpoint
 * addresses, a security helper and a log string from them. Subclasses set ActionName,
 * ClientBinding and ActionEndpoint in their constructors and may override CustomizeChannelFactory,
 * which does nothing here. ActionEndpoint is checked before each use.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Autodesk.Extensions;
using Autodesk.Revit.RS.Common.ClientServer.Proxy.Bindings;
using Autodesk.C4R.Model.Common.ClientServer.Proxy.Configurations;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions
{
    public class BaseClientAction : IClientAction
    {
        private string actionName = string.Empty;
        private IClientBinding clientBinding;
        public string ActionName { get { return actionName; } protected set { actionName = value; } }
        public IClientBinding ClientBinding { get { return clientBinding; } protected set { clientBinding = value; } }
        protected EndpointElement ActionEndpoint { get; set; }
        protected bool Secure { get; set; }

        public enum NodeType
        {
            TargetNode = 0, ViaNode
        }
        /// <summary>
        /// GetNode indexes this map directly, so asking for a node type that was never stored
        /// throws KeyNotFoundException.
        /// </summary>
        protected Dictionary<NodeType, string> nodes = new Dictionary<NodeType, string>();

        public string GetNode(NodeType nodeType)
        {
            return nodes[nodeType];
        }

        public bool HasViaNode()
        {
            return nodes.ContainsKey(NodeType.ViaNode);
        }

        public virtual EndpointAddress GetEndpointAddress(string relativeAddress)
        {
            Check.IsNotNull(ActionEndpoint, "ActionEndpoint");
            return new EndpointAddress(new UriBuilder()
            {
                Host = ActionEndpoint.Host,
                Scheme = ActionEndpoint.Scheme,
                Port = ActionEndpoint.Port,
                Path = relativeAddress + ClientBinding.BindingName
            }.Uri);
        }

        public virtual void CustomizeChannelFactory<T>(ChannelFactory<T> channelFactory)
        {
        }

        public IProxySecurityHelper CreateSecurityHelper()
        {
            Check.IsNotNull(ActionEndpoint, "ActionEndpoint");
            // The comparison is case-sensitive: only the exact string "http" gets the unsecured
            // helper, and every other scheme, including "HTTP", gets the secure one.
            if (ActionEndpoint.Scheme == "http")
            {
                return new UnsecuredProxySecurityHelper();
            }
            return new SecureProxySecurityHelper();
        }

        public override string ToString()
        {
            Check.IsNotNull(ActionEndpoint, "ActionEndpoint");
            string endpointString = string.Format("Host{0}, Scheme{1}, Port{2}", ActionEndpoint.Host, ActionEndpoint.Scheme, ActionEndpoint.Port);
            // Needs a TargetNode entry in nodes, or the lookup throws; the via node is added only
            // when present.
            return "Client Action = " + ActionName + ", Target Node = " + GetNode(NodeType.TargetNode) + (HasViaNode() ? ", Via Node = " + GetNode(NodeType.ViaNode) : string.Empty)
                + ", Binding Name = " + ClientBinding.BindingName + ", Endpoint = " + endpointString;
        }
    }
}
