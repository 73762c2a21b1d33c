using System;
using Microsoft.Extensions.Logging;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Logger
{
    /// <summary>
    /// Revit Journal Logger.
    /// </summary>
    public class JournalLogger : ILogger
    {
        /// <summary>
        /// Logger name.
        /// </summary>
        private readonly string _name;

        /// <summary>
        /// Function to get current configuration.
        /// </summary>
        private readonly Func<JournalLoggerConfigure> _getCurrentConfigure;

        /// <summary>
        /// Revit application.
        /// </summary>
        private readonly Autodesk.Revit.ApplicationServices.Application _application;

        /// <summary>
        /// Revit application for add-in loaded mode.
        /// </summary>
        private readonly Autodesk.Revit.ApplicationServices.ControlledApplication _controlledApplication;

        /// <summary>
        /// The default configuration to be used.
        /// </summary>
        private static readonly JournalLoggerConfigure _defaultConfigure = new JournalLoggerConfigure();

        /// <summary>
        /// Begin a logger scope.
        /// It return null for our case.
        /// </summary>
        /// <typeparam name="TState">State of the scope.</typeparam>
        /// <param name="state">Contents in the scope.</param>
        /// <returns>It return null for our case.</returns>
        public IDisposable BeginScope<TState>(TState state)
        {
            // Scopes are not supported; callers' using blocks accept the null.
            return null;
        }

        /// <summary>
        /// Create a Revit Journal Logger with logger name, current configuration function and controlled application.
        /// </summary>
        /// <param name="name">Logger name, usually is class name.</param>
        /// <param name="getCurrentConfigure">Function to get current configuration.</param>
        /// <param name="application">Revit application.</param>
        public JournalLogger(string name, Func<JournalLoggerConfigure> getCurrentConfigure, Autodesk.Revit.ApplicationServices.Application application)
        {
            _name = name;
            // A null getter falls back to a shared default at Information level.
            _getCurrentConfigure = getCurrentConfigure ?? (() => _defaultConfigure);
            _application = application;
        }

        /// <summary>
        /// Create a Revit Journal Logger with logger name, current configuration function and Revit application.
        /// </summary>
        /// <param name="name">Logger name, usually is class name.</param>
        /// <param name="getCurrentConfigure">Function to get current configuration.</param>
        /// <param name="controlledApplication">Revit controlled application, used to adding AddInPath to a Revit journal instance.</param>
        public JournalLogger(string name, Func<JournalLoggerConfigure> getCurrentConfigure, Autodesk.Revit.ApplicationServices.ControlledApplication controlledApplication)
        {
            _name = name;
            _getCurrentConfigure = getCurrentConfigure ?? (() => _defaultConfigure);
            _controlledApplication = controlledApplication;
        }

        /// <summary>
        /// Check whether a log level is enabled.
        /// </summary>
        /// <param name="logLevel">Log level use by the logger.</param>
        /// <returns>If this log level is enabled.</returns>
        public bool IsEnabled(LogLevel logLevel)
        {
            // The configuration is fetched on each call, so level changes from the provider apply
            // to existing loggers.
            return _getCurrentConfigure().Default <= logLevel;
        }

        /// <summary>
        /// Log a message.
        /// </summary>
        /// <typeparam name="TState">Value state type.</typeparam>
        /// <param name="logLevel">Log level use by the logger.</param>
        /// <param name="eventId">Event id.</param>
        /// <param name="state">Value state.</param>
        /// <param name="exception">Raised exception by the event.</param>
        /// <param name="formatter">Customized format function.</param>
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }
            // The controlled application is preferred; when neither application is set, the
            // message is dropped without an error.
            if (_controlledApplication != null)
            {
                // The formatter is only invoked after the level check, so disabled levels cost no
                // formatting.
                _controlledApplication.WriteJournalComment(formatter(state, exception), true);
            }
            else
            {
                _application?.WriteJournalComment(formatter(state, exception), true);
            }
        }
    }

    /// <summary>
    /// Configuration for Revit Journal logger.
    /// </summary>
    public class JournalLoggerConfigure
    {
        /// <summary>
        /// Default log level.
        /// </summary>
        public LogLevel Default { get; set; } = LogLevel.Information;
    }
}
