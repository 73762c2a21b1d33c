using System;
using System.Windows;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ExtendedPropertiesUI.Properties;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.ExtendedPropertiesUI
{
    //This application is used to register the External Service Provider for ExtendedProperties UI.
    public class ExtendedPropertiesUIApplication : IExternalApplication
    {
        // In the application configuration we need to retain access to the UIApplication.
        // Unfortunately, there is no explicit ExternalCommand here.
        static internal Autodesk.Revit.UI.UIApplication UIApplication { get; private set; }

        /// <summary>
        /// Registration waits for ApplicationInitialized because the service registry is used only
        /// after start-up is complete.
        /// </summary>
        public Result OnStartup(UIControlledApplication uiApp)
        {
            // Register the UI server once the application is initialized.
            uiApp.ControlledApplication.ApplicationInitialized += AppInitializedHandler;

            // Save a reference to the UIApplication as we will need it to invoke the dialog if necessary.
            UIApplication = uiApp.getUIApplication();

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication uiApp)
        {
            uiApp.ControlledApplication.ApplicationInitialized -= AppInitializedHandler;

            UIApplication = null;

            return Result.Succeeded;
        }

        public void AppInitializedHandler(object sender, Autodesk.Revit.DB.Events.ApplicationInitializedEventArgs args)
        {
            ExternalService exService = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExtendedPropertiesUIService);
            // The service may be absent, so registration is skipped rather than throwing.
            exService?.AddServer(new ExtendedPropertiesUIServer());
        }
    }

    /// <summary>  
    /// server class for External Resource Service of ExtendedProperties UI.
    /// </summary>  
    internal class ExtendedPropertiesUIServer : IExtendedPropertiesUIServer
    {
        public Guid GetDBServerId()
        {
            return ExternalResourceServiceUtils.GetExtendedPropertiesServerId();
        }

        public string GetDescription()
        {
            return "Link Extended Properties UI";
        }

        public string GetName()
        {
            return "ExtendedPropertiesUI";
        }

        public Guid GetServerId()
        {
            // This identifier must stay fixed, since the service uses it to tell this server
            // apart.
            return new Guid("436F92AE-DD8D-4282-A3AD-A0324BD79E4A");
        }

        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.ExtendedPropertiesUIService;
        }

        public string GetVendorId()
        {
            return "JALRANIX";
        }

        /// <summary>
        ///
        /// Shows the ExtendedProperties link UI dialog.
        ///
        /// The document must be a cloud model. This will display the Extended Properties Web Dialog,
        /// where the user can select one of the datasets associated with the document.
        ///
        /// Upon success the lineage URN of the selected dataset, the project guid and the region
        /// of the document are output in the LineageUrn, ProjectId and Region fields.
        /// </summary>
        /// <param name="document">The input document to be link with Extended Properties</param>
        /// <param name="data">
        /// Output to the caller, the selected dataset lineage URN, the project guid and the region.
        /// </param>
        /// <returns>False if the document is not a cloud model, no datasets could be retrieved
        /// or no dataset was selected.
        /// True if a dataset was selected and the output fields were populated.</returns>
        public bool ShowLinkDlg(Autodesk.Revit.DB.Document document, ExtendedPropertiesLinkUIData data)
        {
            // Make sure that the document has been liked to ACC, and every necessary URN info
            // is successfully retrived.
            if (document == null || document.IsModelInCloud != true)
            {
                // The title prefix is turned off so only the resource title is shown.
                var dlgError = new TaskDialog(global::ExtendedPropertiesUI.Properties.Resources.String_DlgWarningTitle);
                dlgError.TitleAutoPrefix = false;
                dlgError.MainContent = global::ExtendedPropertiesUI.Properties.Resources.String_NoLineageUrnFound;
                dlgError.Show();
                return false;
            }
            
            string hubGuid = Utils.GetHubGuid(document);
            string projectGuid = Utils.GetProjectGuid(document);
            // Lineage URNs of the datasets associated with the document.
            var dataSetLineageUriPath = Utils.GetDataSetLineageUrns(document);
            // An empty dataset list still opens the dialog; only a null list, from an unresolved
            // location or a lookup failure, is reported as an error.
            if(dataSetLineageUriPath == null ||
                string.IsNullOrEmpty(hubGuid) ||
                string.IsNullOrEmpty(projectGuid) )
            {
                var dlgError = new TaskDialog(global::ExtendedPropertiesUI.Properties.Resources.String_DlgWarningTitle);
                dlgError.TitleAutoPrefix = false;
                dlgError.MainContent = global::ExtendedPropertiesUI.Properties.Resources.String_FailedToGetDatasets;
                dlgError.Show();
                return false;
            }
            
            // Never null or empty: GetRegion defaults to "US".
            string region = Utils.GetRegion(document);

            // Show the main dialog.
            // The browser navigates to the index.html from the resource folder.
            var extendedPropertiesHostDlg = new ExtendedPropertiesLinkDialog(
                ExtendedPropertiesUIApplication.UIApplication,
                hubGuid,
                projectGuid,
                dataSetLineageUriPath);
            
            // ShowDialog returns true or false once closed, so this check passes for both OK and
            // Cancel; a cancelled dialog is caught by the null result below.
            if (!extendedPropertiesHostDlg.ShowDialog().HasValue) { return false; }

            // Collect the result info from this dialog.
            var dataInfo = extendedPropertiesHostDlg.GetCloudDataSetInfo();
            if (dataInfo == null) { return false; }
            // The output fields are written only on success; on any false return the caller's data
            // is left unchanged.
            data.LineageUrn = dataInfo.LineageUrn;
            data.ProjectId = projectGuid;
            data.Region = region;

            return true;
        }
    }
}
