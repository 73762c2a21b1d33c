namespace Autodesk.AECDM.ParameterServiceClient
{
    /// <summary>
    /// A delegating handler that sets the <c>User-Agent</c> header on outgoing HTTP requests to the value
    /// supplied at construction time; no value leaves the request untouched.
    /// </summary>
    internal class UserAgentHandler : DelegatingHandler
    {
        private readonly string _userAgent;

        public UserAgentHandler(string userAgent)
        {
            _userAgent = userAgent;
        }

        /// <inheritdoc />
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!string.IsNullOrEmpty(_userAgent))
            {
                request.Headers.UserAgent.Clear();
                request.Headers.TryAddWithoutValidation("User-Agent", _userAgent);
            }
            return base.SendAsync(request, cancellationToken);
        }
    }
}
