/*
 * Registers, when Revit starts, a handler that adds the journal logger and the cloud configuration
 * provider as extended API services so other code can resolve them through the application.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Services;

namespace Autodesk.Revit.CloudConfiguration
{
    public class CloudConfigurationApplication : IExternalDBApplication
    {
        /// <inheritdoc/>
        public ExternalDBApplicationResult OnStartup(ControlledApplication application)
        {
            // Startup itself adds no services; registration waits until Revit raises this event.
            application.ExtendedApiToConfigure += ConfigureExtendedApi;

            return ExternalDBApplicationResult.Succeeded;
        }

        /// <inheritdoc/>
        public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
        {
            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// The sender is cast to Application, and the logger is registered just before the
        /// provider, whose constructor asks for an ILogger.
        /// </summary>
        private void ConfigureExtendedApi(object sender, ExtendedApiToConfigureEventArgs args)
        {
            (sender as Application).AddInternalExtendedApiService<Config.Client.ILogger, JournalLogger>();
            (sender as Application).AddInternalExtendedApiService<ICloudConfigurationProvider, CloudConfigurationProvider>();
        }
    }
}
