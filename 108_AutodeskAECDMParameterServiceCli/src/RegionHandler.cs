namespace Autodesk.AECDM.ParameterServiceClient
{
    /// <summary>
    /// A delegating handler that sets the <c>x-ads-region</c> header on outgoing HTTP requests to the
    /// The cloud service business unit region supplied at construction time; no region leaves the request untouched.
    /// </summary>
    internal class RegionHandler : DelegatingHandler
    {
        private readonly string _region;

        public RegionHandler(string region)
        {
            _region = region;
        }

        /// <inheritdoc />
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!string.IsNullOrEmpty(_region))
            {
                request.Headers.Remove("x-ads-region");
                request.Headers.Add("x-ads-region", _region);
            }
            return base.SendAsync(request, cancellationToken);
        }
    }
}
