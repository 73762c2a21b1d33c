using Autodesk.Extensions;
using Autodesk.Extensions.Mocking;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// Implementation of the Request ID formatter.
    /// This provides the value of the X-Request-ID header that is used for Splunk log processing.
    /// </summary>
    /// <seealso cref="Autodesk.Revit.Issues.Management.Forge.IRequestIdHeaderFormatter" />
    public class RequestIdHeaderFormatter : IRequestIdHeaderFormatter
    {
        private readonly IGuid _guidFactory;

        // X-Request-ID and its longer cousin Correlation-ID seem to be commonly used for this purpose, 
        // so use X-Request-ID.  If long term we need something more unique, swith to Correlation-ID.
        /// <summary>
        /// The request identifier name that is tied to the filtering in Splunk
        /// </summary>
        public static readonly string RequestIdName = "X-Request-ID";

        private readonly string _addinFileVersion;
        private readonly string _revitVersion;

        /// <summary>
        /// Application short name so Splunk messages can find our app
        /// </summary>
        public static readonly string ShortAppName = "RIA";

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestIdHeaderFormatter"/> class.
        /// </summary>
        /// <param name="guidFactory">The GUID factory.</param>
        /// <param name="revitVersion"></param>
        /// <param name="addinFileVersion"></param>
        public RequestIdHeaderFormatter(IGuid guidFactory, string revitVersion, string addinFileVersion)
        {
            Check.IsNotNull(guidFactory, nameof(guidFactory));
            Check.IsNotNullOrWhitespace(revitVersion, nameof(revitVersion));
            Check.IsNotNullOrWhitespace(addinFileVersion, nameof(addinFileVersion));

            _guidFactory = guidFactory;
            _addinFileVersion = addinFileVersion;
            _revitVersion = revitVersion;
        }

        /// <inheritdoc />
        /// <remarks>
        /// This is deliberately a format HTTP service like Splunk can easily pick this out of the rest of the request header value.
        /// So it should have spaces from the previous header value.
        /// At present Revit version is obtained from the deployment path, but that's going to go away soon, hence passing it in.
        /// The assumption is that we can use 2 letter tage here to identify which service provided the values we're seeing
        /// e.g. Revit Issues Addin = RIA
        /// This approach gives us data that we can query splunk with e.g.
        /// 1. What is the long running tail of Revit versions we have to support?
        /// 2. Do we have any oddly old add-in versions where we thought this one was fixed?
        /// 3. Is there a whole bunch of discover which started with a specific version, which has since been upgraded?
        /// 4. If we get client feedback from my-some-version 22.4.3.0 is there a failure we can trace?
        /// </remarks>
        public string GetRequestIdValue()
        {
            // A fresh GUID is drawn on every call, so two requests never share an ID even when the
            // versions are identical.
            var guid = _guidFactory.NewGuid();

            // this is designed to be no more than 64 characters inc. the GUID as defined by Splunk requirements
            // adjust formatting rather than GUID length as better debugging.
            var value = $"{ShortAppName}_{RemovePeriods(_revitVersion)}_{RemovePeriods(_addinFileVersion)}_{guid}";
            if (value.Length > 64)
            {
                // overflow by trimming
                value = guid.ToString();
            }

            return value;
        }

        private static string RemovePeriods(string input)
        {
            // Periods become hyphens, so "2024.1" turns into "2024-1" and underscores remain the
            // only field separator.
            return input.Replace(".", "-");
        }
    }
}
