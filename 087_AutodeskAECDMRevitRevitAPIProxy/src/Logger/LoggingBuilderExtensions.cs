using Autodesk.AECDM.Revit.RevitAPIProxy.Logger;
using Autodesk.Revit.ApplicationServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Configuration;
using System;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Logger
{
  /// <summary>
  /// Simple extension enabling the injection of the Revit journal logging system into the
  /// ILogger hierarchy.
  /// </summary>
  public static class LoggingBuilderExtensions
  {
    /// <summary>
    /// The log builder used to call the logging extension.
    /// </summary>
    /// <param name="logging">The logger.</param>
    /// <param name="application">The current Revit application.</param>
    /// <returns>The logging builder.</returns>
    public static ILoggingBuilder AddRevitJournal(this ILoggingBuilder logging, Autodesk.Revit.ApplicationServices.Application application)
    {
      // Register the configuration.
      logging.AddConfiguration();

      // Register the logging provider.
      logging.Services.TryAddEnumerable(ServiceDescriptor.Singleton<ILoggerProvider, JournalLoggerProvider>(
        sp => ActivatorUtilities.CreateInstance<JournalLoggerProvider>(sp, application)));

      // Register the default options to be available for others to use, similarly to the
      // implementation in the Revit factory provided consoles.
      LoggerProviderOptions.RegisterProviderOptions
          <JournalLoggerConfigure, JournalLoggerProvider>
          (logging.Services);

      // Let this pass through the calling chain.
      return logging;
    }

    /// <summary>
    /// Configurable call to use the Revit logger.
    /// </summary>
    /// <param name="logging">The logger.</param>
    /// <param name="config">The configuration options for the journal.</param>
    /// <param name="application">The current Revit application.</param>
    /// <returns>The logging builder.</returns>
    public static ILoggingBuilder AddRevitJournal(this ILoggingBuilder logging, Action<JournalLoggerConfigure> config, Autodesk.Revit.ApplicationServices.Application application)
    {
      // Add the Revit journal.
      logging.AddRevitJournal(application);

      // This gets the configuration.
      logging.Services.Configure(config);

      // Let this pass through the calling chain.
      return logging;
    }

    /// <summary>
    /// The log builder used to call the logging extension.
    /// </summary>
    /// <param name="logging">The logger.</param>
    /// <param name="controlledApplication">The current Revit application.</param>
    /// <returns>The logging builder.</returns>
    public static ILoggingBuilder AddRevitJournal(this ILoggingBuilder logging, ControlledApplication controlledApplication)
    {
      // Register the configuration.
      logging.AddConfiguration();

      // Register the logging provider.
      logging.Services.TryAddEnumerable(ServiceDescriptor.Singleton<ILoggerProvider, JournalLoggerProvider>(
        sp => ActivatorUtilities.CreateInstance<JournalLoggerProvider>(sp, controlledApplication)));

      // Register the default options to be available for others to use, similarly to the
      // implementation in the Revit factory provided consoles.
      LoggerProviderOptions.RegisterProviderOptions
          <JournalLoggerConfigure, JournalLoggerProvider>
          (logging.Services);

      // Let this pass through the calling chain.
      return logging;
    }

    /// <summary>
    /// Configurable call to use the Revit logger.
    /// </summary>
    /// <param name="logging">The logger.</param>
    /// <param name="config">The configuration options for the journal.</param>
    /// <param name="controlledApplication">The current Revit application.</param>
    /// <returns>The logging builder.</returns>
    public static ILoggingBuilder AddRevitJournal(this ILoggingBuilder logging, Action<JournalLoggerConfigure> config, ControlledApplication controlledApplication)
    {
      // Add the Revit journal.
      logging.AddRevitJournal(controlledApplication);

      // This gets the configuration.
      logging.Services.Configure(config);

      // Let this pass through the calling chain.
      return logging;
    }
  }
}
