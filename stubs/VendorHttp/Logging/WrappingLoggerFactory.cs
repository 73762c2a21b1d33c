// Stand-in for the vendor logging library: WrappingLoggerFactory, a logger factory that hands out one given logger.
using Microsoft.Extensions.Logging;

namespace Autodesk.Logging
{
    public class WrappingLoggerFactory : ILoggerFactory
    {
        private readonly ILogger _logger;

        public WrappingLoggerFactory(ILogger logger)
        {
            _logger = logger;
        }

        public ILogger CreateLogger(string categoryName) => _logger;

        public void AddProvider(ILoggerProvider provider)
        {
        }

        public void Dispose()
        {
        }
    }
}
