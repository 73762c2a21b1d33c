/*
 * Defines four client actions that differ in the binding they select: buffered, fast, long-running
 * buffered and streamed. Each is built only through its static GetAction, which wraps the given
 * endpoint. Their CustomizeChannelFactory overrides attach the auth header inserter and the
 * session-token parameter inspector to the factory's endpoint, and all but the fast action also
 * raise the serializer's object-graph limit to int.MaxValue. WCF applies endpoint behaviours when
 * the factory opens, so the customization has to run before that.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using Autodesk.Revit.RS.Common.ClientServer.Proxy.Bindings;
using Autodesk.C4R.Model.Common.ClientServer.Proxy.Configurations;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions
{
    public class BasicHttpBufferAction : BaseClientAction
    {
        /// <summary>
        /// Private, so instances come only from GetAction; Secure keeps its default of false.
        /// </summary>
        private BasicHttpBufferAction(EndpointElement endpoint)
        {
            ActionName = "BasicHttpBufferAction";
            ClientBinding = BasicHttpBufferBinding.Binding;
            ActionEndpoint = endpoint;
        }

        public static IClientAction GetAction(EndpointElement endpoint)
        {
            return new BasicHttpBufferAction(endpoint);
        }

        /// <summary>
        /// Set the MaxItemsInObjectGraph of endpoint's operation to max, to bypass the quota limit.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="channelFactory"></param>
        public override void CustomizeChannelFactory<T>(ChannelFactory<T> channelFactory)
        {
            // Only operations that carry a DataContractSerializerOperationBehavior are changed;
            // others are skipped.
            foreach (OperationDescription operationDescription in channelFactory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = operationDescription.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }
            // EndpointBehaviors is keyed by type and rejects a second behaviour of the same type,
            // so this override can run at most once per factory.
            channelFactory.Endpoint.EndpointBehaviors.Add(new AuthHeaderBehavior(new AuthHeaderInserter()));
            // The parameter inspector sees each call's arguments before they are serialized.
            channelFactory.Endpoint.EndpointBehaviors.Add(new OAuthDataParameterBehavior(new OAuthDataParameterInspector()));
        }
    }

    /// <summary>
    /// Unlike the other three, this action leaves the serializer's object-graph limit at its
    /// default and only adds the two behaviours.
    /// </summary>
    public class BasicHttpFastAction : BaseClientAction
    {
        private BasicHttpFastAction(EndpointElement endpoint)
        {
            ActionName = "BasicHttpFastAction";
            ClientBinding = BasicHttpFastBinding.Binding;
            ActionEndpoint = endpoint;
        }

        public static IClientAction GetAction(EndpointElement endpoint)
        {
            return new BasicHttpFastAction(endpoint);
        }

        //To AcesssOAuth code from AuthHeaderInserter.cs
        public override void CustomizeChannelFactory<T>(ChannelFactory<T> channelFactory)
        {
            base.CustomizeChannelFactory(channelFactory);
            channelFactory.Endpoint.EndpointBehaviors.Add(new AuthHeaderBehavior(new AuthHeaderInserter()));
            channelFactory.Endpoint.EndpointBehaviors.Add(new OAuthDataParameterBehavior(new OAuthDataParameterInspector()));
        }
    }

    /// <summary>
    /// Same customization as the buffered action, used with the long-running buffered binding.
    /// </summary>
    public class BasicHttpLongRunningBufferAction : BaseClientAction
    {
        private BasicHttpLongRunningBufferAction(EndpointElement endpoint)
        {
            ActionName = "BasicHttpLongRunningBufferAction";
            ClientBinding = BasicHttpLongRunningBufferBinding.Binding;
            ActionEndpoint = endpoint;
        }

        public static IClientAction GetAction(EndpointElement endpoint)
        {
            return new BasicHttpLongRunningBufferAction(endpoint);
        }

        /// <summary>
        /// Set the MaxItemsInObjectGraph of endpoint's operation to max, to bypass the quota limit.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="channelFactory"></param>
        public override void CustomizeChannelFactory<T>(ChannelFactory<T> channelFactory)
        {
            base.CustomizeChannelFactory(channelFactory);
            foreach (OperationDescription operationDescription in channelFactory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = operationDescription.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }
            channelFactory.Endpoint.EndpointBehaviors.Add(new AuthHeaderBehavior(new AuthHeaderInserter()));
            channelFactory.Endpoint.EndpointBehaviors.Add(new OAuthDataParameterBehavior(new OAuthDataParameterInspector()));
        }
    }


    /// <summary>
    /// Same customization as the buffered action, used with the streamed binding.
    /// </summary>
    public class BasicHttpStreamAction : BaseClientAction
    {
        private BasicHttpStreamAction(EndpointElement endpoint)
        {
            ActionName = "BasicHttpStreamAction";
            ClientBinding = BasicHttpStreamBinding.Binding;
            ActionEndpoint = endpoint;
        }

        public static IClientAction GetAction(EndpointElement endpoint)
        {
            return new BasicHttpStreamAction(endpoint);
        }

        /// <summary>
        /// Set the MaxItemsInObjectGraph of endpoint's operation to max, to bypass the quota limit.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="channelFactory"></param>
        public override void CustomizeChannelFactory<T>(ChannelFactory<T> channelFactory)
        {
            base.CustomizeChannelFactory(channelFactory);
            foreach (OperationDescription operationDescription in channelFactory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = operationDescription.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }
            channelFactory.Endpoint.EndpointBehaviors.Add(new AuthHeaderBehavior(new AuthHeaderInserter()));
            channelFactory.Endpoint.EndpointBehaviors.Add(new OAuthDataParameterBehavior(new OAuthDataParameterInspector()));
        }
    }
}
