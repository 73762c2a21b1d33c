/*
 * Attaches one shared OAuthDataParameterInspector to the client side of an endpoint. It is
 * registered per operation, so it sees each call's parameters before they are sent and the
 * returned values afterwards.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions
{
    /// <summary>
    /// Adds the OAuth data parameter inspector to every operation of the clients the endpoint creates.
    /// </summary>
    public class OAuthDataParameterBehavior : IEndpointBehavior
    {
        private readonly OAuthDataParameterInspector inspector;

        public OAuthDataParameterBehavior(OAuthDataParameterInspector inspector)
        {
            this.inspector = inspector;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // ClientOperations holds one entry per contract operation, so the same inspector
            // instance goes into each of them and must handle calls of any operation.
            foreach (ClientOperation operation in clientRuntime.ClientOperations)
            {
                operation.ClientParameterInspectors.Add(inspector);
            }
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
