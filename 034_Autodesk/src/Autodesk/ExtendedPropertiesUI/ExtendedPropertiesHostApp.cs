/*
 * Bridges the embedded web page and Revit: the dialog registers one instance with its browser
 * control under the name HostApp, and the page calls the public methods to read the hub and
 * project ids, the dataset URN list, language, theme, login state and access token. When the user
 * picks a dataset, the page passes its JSON here; it is parsed into the static CloudDataSetInfo,
 * and the dialog is closed on its own dispatcher. The dialog reads that static value after
 * ShowDialog returns. The constructor clears it, so each dialog starts without a selection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Autodesk.Revit;
using UserInterfaceUtility;
using UserInterfaceUtility.Framework.Locale;
using UIFrameworkServices;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Newtonsoft.Json;
using Autodesk.ExtendedProperties.Server;


using ServiceUtils = Autodesk.Revit.DB.ExternalResourceServiceUtils;

namespace Autodesk.ExtendedPropertiesUI
{
    /// <summary>
    /// The COM attributes let the instance be handed to the browser as a host object, and the
    /// lower-case method names are what that object exposes to the page.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ExtendedPropertiesHostApp
    {
        /// <summary>
        /// The dialog calls this before it sets the browser address, so the handler is already
        /// attached when the control asks for host objects.
        /// </summary>
        public static void SetupExtendedPropertiesHost(
            ExtendedPropertiesLinkDialog hostDialog, WebBrowserControl  browserControl, Autodesk.Revit.UI.UIApplication application, string hubGuid, string projectGuid, List<Uri> dataSets)
        {
            // This is the communication channel between the webpage and our host add-in.
            var extendedPropertiesHost = new ExtendedPropertiesHostApp(hostDialog, application, hubGuid, projectGuid, dataSets);
            // The lambda captures this one instance, so every RegisterHostObjects event registers
            // the same object under HostApp.
            browserControl.RegisterHostObjects += (_, e) => e.RegisterHostObject("HostApp", extendedPropertiesHost);
        }
        
        private ExtendedPropertiesLinkDialog _hostDialog;
        private Autodesk.Revit.UI.UIApplication _uiApplication;
        private string _hubGuid;
        private string _projectGuid;
        private List<Uri> _dataSets;


        /// <summary>
        /// Static and shared by all instances, so a value stays in place after its dialog closes
        /// until the next constructor resets it to null.
        /// </summary>
        public static CloudDataSetInfo CloudDataSetInfo { get; set; }

        /// <summary>
        /// Constructor for the Extended Properties host application
        /// </summary>
        private ExtendedPropertiesHostApp(ExtendedPropertiesLinkDialog hostDialog, Autodesk.Revit.UI.UIApplication application, string hubGuid, string projectGuid, List<Uri> dataSets)
        {
            _hostDialog = hostDialog;
            _uiApplication = application;
            _hubGuid = hubGuid;
            _projectGuid = projectGuid;
            _dataSets = dataSets;
            // Clearing here means a cancelled dialog, or one closed with Escape, leaves null for
            // GetCloudDataSetInfo rather than an earlier dialog's choice.
            CloudDataSetInfo = null;
            // Once the window closes, the null checks in the dismiss methods turn any later page
            // calls into no-ops.
            _hostDialog.Closed += (_, _) => _hostDialog = null;
        }

        public string getLanguageCodeString()
        {
            // Falls back to en-US when either the UI application or its Application is null.
            return _uiApplication?.Application?.Language.LanguageCodeString() ?? "en-US";
        }

        public void login()
        {
            // No login prompt is started during journal playback or when the current session is
            // already valid.
            if (!JournalService.filePlaying() && !isLoginValid())
            {
                AdWebServicesBaseUI.GetInstance().Login();
            }
        }

        public bool isLoginValid()
        {
            // if Revit journal is not complete, login() will launch CEF API which breaks journals
            if (JournalService.filePlaying())
            {
                return false;
            }

            // A missing service instance counts as not logged in; otherwise the user must be
            // logged in with an unexpired login.
            var adWebServices = AdWebServicesBase.GetInstance();
            if (adWebServices == null)
            {
                return false;
            }

            // Security check for OpenID connectivity.
            return adWebServices.IsLoggedIn() == true &&
                   adWebServices.IsLoginExpired() == false;
        }

        public string getHubGuid()
        {
            return _hubGuid;
        }

        public string getProjectGuid()
        {
            return _projectGuid;
        }

        /// <summary>
        /// With two stored URIs this returns a JSON array of their two ToString values; _dataSets
        /// must be non-null, which the caller checks before the dialog is built.
        /// </summary>
        public string getDataSetLineageUrnsAsJson()
        {
            List<string> lineageUris = new();
            foreach (Uri dataset in _dataSets)
            {
                lineageUris.Add(dataset.ToString());
            }

            return JsonConvert.SerializeObject(lineageUris);
        }

        public bool isUsingStagingServer()
        {
            var adWebServices = AdWebServicesBase.GetInstance();
            if (adWebServices == null)
            {
                return false;
            }

            // Reports false whenever the web services instance is unavailable.
            return adWebServices.IsUsingStagingServer();
        }

        // Returns the current UI theme of Revit as a number.
        public int getCurrentTheme()
        {
            // The theme enum is cast so the page receives a plain number.
            return (int)Revit.UI.UIThemeManager.CurrentTheme;
        }

        // The regular density is always reported.
        public int getCurrentDensity()
        {
            return 0;
        }

        // Get the current OAuth 2.0 access token.
        public string getOAuth2Token()
        {
            // Starts as null, so a missing service leads to the exception below as well.
            string oAuth2Token = null;
            var adWebServices = AdWebServicesBase.GetInstance();
            if (adWebServices != null)
            {
                oAuth2Token = adWebServices.GetOAuth2AccessToken();
            }

            if (string.IsNullOrEmpty(oAuth2Token))
            {
                // A missing or empty token is thrown rather than returned, so the page call fails
                // instead of getting an empty string.
                throw new InvalidOperationException("Could not authenticate user.");
            }

            return oAuth2Token;
        }

        public void openHelpLink()
        {
            // Launches Revit contextual help by context id rather than by a URL.
            var help = new Revit.UI.ContextualHelp(Revit.UI.ContextualHelpType.ContextId, "HID_LINK_EXTENDED_PROPERTIES");
            help.Launch();
        }

        public void linkExtendedPropertiesDlgInvokeCancel()
        {
            if (_hostDialog == null)
            {
                return;
            }

            // Closing is queued on the dialog's dispatcher; the inner null check covers the window
            // closing, and its Closed handler clearing the field, before the queued action runs.
            _hostDialog.Dispatcher.BeginInvoke(new Action(() =>
                {
                  _hostDialog?.Dismiss(false);
                }
            ));
        }

        public void linkExtendedPropertiesDlgInvokeOk(string dataset)
        {
            if (_hostDialog == null)
            {
                return;
            }

            // Stored before dismissing, so the value is in place when ShowDialog returns and the
            // caller reads it. Bad JSON throws here and the dialog stays open.
            CloudDataSetInfo = JsonConvert.DeserializeObject<CloudDataSetInfo>(dataset);

            _hostDialog.Dispatcher.BeginInvoke(new Action(() => 
                { 
                    _hostDialog?.Dismiss(true);
                }
                ));
        }

        public void logJournalComment(string comment)
        {
            if (String.IsNullOrEmpty(comment))
            {
                return;
            }
            // Null or empty comments are dropped before reaching the journal.
            JournalService.outputComment(comment);
        }
    }
}
