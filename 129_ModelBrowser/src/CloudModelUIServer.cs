/*
 * Serves the UI side of Revit's built-in entitlement external service. GetServerId and
 * GetServiceId return the fixed ServerId and ServiceId fields. The two UI methods open modal
 * dialogs owned by the current process's main window. ShowNoWorksharedCloudModelEntitlementWindow
 * only informs the user, while EnsureToEnableCloudWorksharing returns the user's choice as a bool.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;

namespace ModelBrowser
{
    internal class CloudModelUIServer : ICloudModelUIServer
    {
        // The constructors and the GetServerId/GetServiceId methods are required by the IExternalServer, that these servers derive from.

        public Guid GetServerId()  
        {
            return ServerId;
        }

        public ExternalServiceId GetServiceId()
        {
            return ServiceId;
        }


        public string GetName() { return "CloudModelUIServer"; }
        public string GetDescription() { return "Provides UI for EntitlementExternalService."; }
        public string GetVendorId() { return "ADSK"; }

        public void ShowNoWorksharedCloudModelEntitlementWindow()
        {
            // Nothing is launched here; the lambda opens the help topic by context id only when
            // the dialog invokes the action.
            Action htmlAction = new Action(() =>
            {
                ContextualHelp a360ModelLicenseHelp = new ContextualHelp(ContextualHelpType.ContextId, "HID_ACCESS_REVIT_CLOUD_WORKSHARED_MODEL");
                a360ModelLicenseHelp.Launch();
            });

            NoEntitlementWindow noEntitlementWindow = new NoEntitlementWindow(
                System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle,
                ModelBrowser.Properties.Resources.String_EnableWorksets,
                ModelBrowser.Properties.Resources.String_NoC4REntitleContent,
                ModelBrowser.Properties.Resources.String_NoC4REntitleMsg_ContactAdmin,
                ModelBrowser.Properties.Resources.String_HowDoIAccessC4R,
                htmlAction);

            noEntitlementWindow.ShowDialog();
        }

        public bool EnsureToEnableCloudWorksharing()
        {
            EnableCloudWorksharingWindow enableCloudWorksharingWindow = new EnableCloudWorksharingWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
            // This is true only when the dialog's OK handler has set DialogResult, and that window
            // enables OK only once all three of its checkboxes are ticked.
            return ((bool)enableCloudWorksharingWindow.ShowDialog());   // The Nullable bool, must return a normal bool
        }

        //Constants
        static Guid ServerId = new Guid("DB8BDB78-46D9-412E-A3D5-EE74C2C419F9");
        /// <summary>
        /// Binds this server to the built-in entitlement service, so GetServiceId ties it to that
        /// service rather than to one defined here.
        /// </summary>
        static ExternalServiceId ServiceId = ExternalServices.BuiltInExternalServices.EntitlementExternalService;
    }
}
