/*
 * Wires one shared AuthHeaderInserter into the WCF client pipeline. When the endpoint is applied
 * to a client runtime, the inserter is registered as a message inspector, so it sees every
 * outgoing request of that client.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions
{
    /// <summary>
    /// Adds the sign-in header inserter to every client the endpoint creates.
    /// </summary>
    public class AuthHeaderBehavior : IEndpointBehavior
    {
        private readonly AuthHeaderInserter inserter;

        public AuthHeaderBehavior(AuthHeaderInserter inserter)
        {
            this.inserter = inserter;
        }

        /// <summary>
        /// This member and the two below are empty, so the behavior adds no binding parameters,
        /// changes nothing on the service side and accepts any endpoint.
        /// </summary>
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.ClientMessageInspectors.Add(inserter);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
