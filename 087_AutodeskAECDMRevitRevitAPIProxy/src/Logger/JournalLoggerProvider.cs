using System;
using System.Collections.Concurrent;
using Autodesk.Revit.ApplicationServices;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Logger
{
    /// <summary>
    /// Revit Journal logger provider.
    /// Create RevitJournalLogger instances for clients.
    /// </summary>
    [ProviderAlias("RevitJournal")]
    public class JournalLoggerProvider : ILoggerProvider, IDisposable
    {
        /// <summary>
        /// Disposable for the configuration change.
        /// </summary>
        private readonly IDisposable _onConfigureChange;

        /// <summary>
        /// Revit application for command loaded mode.
        /// </summary>
        private readonly Autodesk.Revit.ApplicationServices.Application _application;

        /// <summary>
        /// Revit application for add-in loaded mode.
        /// </summary>
        private readonly Autodesk.Revit.ApplicationServices.ControlledApplication _controlledApplication;

        /// <summary>
        /// Current configuration of the loggers.
        /// </summary>
        private JournalLoggerConfigure _currentConfigure;

        /// <summary>
        /// All created logger instances.
        /// </summary>
        private readonly ConcurrentDictionary<string, JournalLogger> _loggers = new ConcurrentDictionary<string, JournalLogger>();

        /// <summary>
        /// Create a Revit Journal logger provider with configuration option monitor and Revit application.
        /// </summary>
        /// <param name="options">Configuration option monitor.</param>
        /// <param name="application">Revit application.</param>
        public JournalLoggerProvider(IOptionsMonitor<JournalLoggerConfigure> options, Autodesk.Revit.ApplicationServices.Application application)
        {
            // Without an options monitor the provider keeps an Information-level default, and
            // there is no change subscription.
            _currentConfigure = options?.CurrentValue ?? new JournalLoggerConfigure();
            // Loggers read _currentConfigure through a closure, so replacing it here updates every
            // logger already created.
            _onConfigureChange = options?.OnChange(updatedConfigure => _currentConfigure = updatedConfigure);

            _application = application;
        }

        /// <summary>
        /// Create a Revit Journal logger provider with configuration option monitor and Revit controlled application.
        /// </summary>
        /// <param name="options">Configuration option monitor.</param>
        /// <param name="controlledApplication">Revit controlled application, used to adding AddInPath to a Revit journal instance.</param>
        public JournalLoggerProvider(IOptionsMonitor<JournalLoggerConfigure> options, Autodesk.Revit.ApplicationServices.ControlledApplication controlledApplication)
        {
            _currentConfigure = options?.CurrentValue ?? new JournalLoggerConfigure();
            _onConfigureChange = options?.OnChange(updatedConfigure => _currentConfigure = updatedConfigure);

            _controlledApplication = controlledApplication;
        }

        /// <summary>
        /// Create a logger with the specific category name.
        /// </summary>
        /// <param name="categoryName">Category name with be used in created logger.</param>
        /// <returns>Logger instance.</returns>
        public ILogger CreateLogger(string categoryName)
        {
            // Loggers are cached per category name, and which application they write to is decided
            // once per provider.
            if (_controlledApplication != null)
            {
                // GetOrAdd may run the factory more than once under contention, but only one
                // instance is stored.
                return _loggers.GetOrAdd(categoryName, name => new JournalLogger(name, () => _currentConfigure, _controlledApplication));
            }
            return _loggers.GetOrAdd(categoryName, name => new JournalLogger(name, () => _currentConfigure, _application));
        }

        /// <summary>
        /// Dispose the JournalLogger.
        /// </summary>
        public void Dispose()
        {
            // Only the change subscription is released; cached loggers stay usable.
            _onConfigureChange?.Dispose();
        }
    }
}
