/*
 * Plugs one supplied logger into the shared logging handler, together with default context
 * building and the versioning event builder that filters headers.
 */
namespace Autodesk.C4R.Versioning.Client.Logging
{
    using Autodesk.Logging;
    using Http.Logging;
    using Microsoft.Extensions.Logging;

    public class VersioningLoggingHandler : LoggingHandler
    {
        public VersioningLoggingHandler(ILogger logger)
            : base(new WrappingLoggerFactory(logger), new DefaultContextBuilder()
                , new VersioningClientEventBuilder())
        {
        }
    }
}
