using Autodesk.AECDM.Http;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.Http
{

    /// <summary>
    /// Delegating handler that manages the baggage header with workflow information.
    /// </summary>
    internal class BaggageHandler : DelegatingHandler
    {
        /// <summary>
        /// The workflow name string is fixed at construction; any enum value other than Publish,
        /// including future members, maps to the sync name.
        /// </summary>
        private readonly string _workflowName;
        private readonly Func<string> _workflowIdFunc;
        private readonly string _clientId;
        private readonly bool _monitor;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaggageHandler"/> class.
        /// </summary>
        /// <param name="workflowName">The workflow name (publish or sync)</param>
        /// <param name="workflowIdFunc">Function to get the workflow ID</param>
        /// <param name="clientId">The client ID</param>
        /// <param name="monitor">Whether monitoring is enabled</param>
        public BaggageHandler(HttpHeaderWorkflowName workflowName, Func<string> workflowIdFunc, string clientId, bool monitor)
        {
            _workflowName = workflowName == HttpHeaderWorkflowName.Publish ? "aec.revit.publish" : "aec.revit.sync";
            _workflowIdFunc = workflowIdFunc;
            _clientId = clientId;
            _monitor = monitor;
        }

        /// <inheritdoc />
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Remove existing baggage header
            request.Headers.Remove("baggage");

            // Build new baggage header
            string workflowId = GetWorkflowId();
            // The workflow ID delegate is invoked per request, so each send reflects the current
            // ID rather than the one at registration.
            string baggageValue = $"workflow.name={_workflowName},workflow.id={workflowId},workflow.clientId={_clientId}";

            if (_monitor)
            {
                // Monitor is only appended when true, so the value written is always "true"; false
                // omits the entry entirely.
                baggageValue += $",workflow.monitor={_monitor.ToString().ToLower()}";
            }

            // The earlier Remove means a header set by the caller or a previous attempt is
            // replaced, never duplicated.
            request.Headers.Add("baggage", baggageValue);

            return base.SendAsync(request, cancellationToken);
        }

        private string GetWorkflowId()
        {
            // A null delegate, null result or any non-GUID string falls back to the all-zero ID,
            // so the header is always built and sending never fails here.
            if (!Guid.TryParse(_workflowIdFunc?.Invoke(), out Guid guid))
            {
                return "00000000000000000000000000000000";
            }

            return guid.ToString("N").ToLower();
        }
    }
}
