/*
 * Presents one existing logger as an ILoggerFactory and hands back that same logger whatever
 * category is asked for.
 */
namespace Autodesk.C4R.Versioning.Client.Logging
{
    using Microsoft.Extensions.Logging;

    public class WrappingLoggerFactory : ILoggerFactory
    {
        private readonly ILogger _logger;

        public WrappingLoggerFactory(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Providers are ignored because this factory never creates loggers of its own.
        /// </summary>
        public void AddProvider(ILoggerProvider provider)
        {
        }

        public ILogger CreateLogger(string categoryName)
        {
            return _logger;
        }

        public void Dispose()
        {
        }
    }
}
