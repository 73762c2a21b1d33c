/*
 * Hooks into Revit database-application startup so that, when the host raises its extended-API
 * configuration event, EditingPermissionsServiceImplementation is registered as the public
 * extended-API implementation of EditingPermissionService. Shutdown does no work.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Services;

namespace Autodesk.Revit.CloudWorksharing
{
    internal class CloudWorksharingApiApplication : IExternalDBApplication
    {
        public ExternalDBApplicationResult OnStartup(ControlledApplication application)
        {
            application.ExtendedApiToConfigure += ConfigureExtendedApi;
            return ExternalDBApplicationResult.Succeeded;
        }

        public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
        {
            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// The sender is cast with "as" plus the null-forgiving operator, so a sender that is not
        /// an Application reaches the call as null.
        /// </summary>
        private void ConfigureExtendedApi(object? sender, ExtendedApiToConfigureEventArgs args)
        {
            (sender as Autodesk.Revit.ApplicationServices.Application)!.AddPublicExtendedApiService<EditingPermissionService, EditingPermissionsServiceImplementation>();
        }
    }
}
