using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;

namespace Autodesk.CoordinationModelUI
{
    /// <summary>
    /// UI entry point of coordination models: registers the coordination-model server and its
    /// commands with the external data manager, and serves the server's UI helpers.
    /// </summary>
    public class CoordinationModelUIApplication : IExternalApplication
    {
        // The online feature an offline installation turns off.
        private const string CloudFeatureName = "CoordinationModelCloud";

        private static UIControlledApplication s_application;

        public Result OnStartup(UIControlledApplication application)
        {
            s_application = application;
            if (ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataManagerService) is MultiServerService service
                && service.GetServer(CoordinationModelDataProvider.CoordinationModelServerID) == null)
            {
                service.AddServer(new CoordinationModelDataProvider());
                var active = service.GetActiveServerIds().ToList();
                active.Add(CoordinationModelDataProvider.CoordinationModelServerID);
                service.SetActiveServers(active);
            }
            CoordinationModelDataProvider.RegisterCommands();
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            s_application = null;
            return Result.Succeeded;
        }

        /// <summary>True when the installation turns cloud models off.</summary>
        public static bool GetDisableCloudFunctionality() => !DarkSiteSettings.GetInstance().IsFeatureEnabled(CloudFeatureName);

        public static void ShowAuthenticationErrorDialog() =>
            TaskDialog.Show(Properties.Resources.String_LinksManagementWindowTitle, "Sign in to reload models from Autodesk Docs.");

        /// <summary>Selects the elements so that the user sees them.</summary>
        public static void ShowElements(Document document, ICollection<ElementId> ids)
        {
            if (ids.Count > 0)
                new UIDocument(document).Selection.SetElementIds(ids);
        }

        public static void WriteJournalComment(string comment) => s_application?.ControlledApplication.WriteJournalComment(comment, true);
    }
}
