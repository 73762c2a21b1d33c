/*
 * Serves as the COM-visible object that the embedded web page calls into, answering questions
 * about login, service endpoints, settings, theme and recent files, and starting actions in the
 * host. Work that touches the UI, such as the save-as dialog, posted commands and the home page
 * toggle, is queued onto the browser's Dispatcher with BeginInvoke, so these methods return before
 * that work runs. Cloud requests are wrapped by PromiseHelper.Promisify, which reports results
 * through JavaScript callbacks built from the objects the page passes in. Opening a model goes
 * through OpenModelWorker, which hands the request to ExternalEventsManager so that it later runs
 * with a UIApplication.
 */
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using UserInterfaceUtility.Framework;
using UserInterfaceUtility.Framework.ADP;
using UserInterfaceUtility.Framework.APIHandlers;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;
using Newtonsoft.Json;
using Autodesk.Revit;
using ModelBrowser.Journal;
using Autodesk;
using Autodesk.Extensions;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.UI.CommunicationWithNative;
using Autodesk.Revit.ApplicationServices;

namespace ModelBrowser
{
    /// <summary>
    /// Marked COM-visible, with no generated class interface of its own.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class HostApp
    {
        /// <summary>
        /// Provides the Dispatcher used to reach the UI thread and builds the JavaScript callbacks.
        /// The dispatcher-based methods use ?. and do nothing when it is null, while the
        /// promise-based methods dereference it directly.
        /// </summary>
        private readonly WebBrowserControl browser;
        /// <summary>
        /// When true, getCurrentTheme reports Light without asking the theme manager.
        /// </summary>
        private readonly bool forceLightTheme;
        /// <summary>
        /// A new unique value is created for each instance at construction and never changes.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();
        public HostApp(WebBrowserControl webBrowserControl, bool forceLightTheme = false)
        {
            browser = webBrowserControl;
            this.forceLightTheme = forceLightTheme;
        }

        /// <summary>
        /// Reports false whenever a journal is playing back, so a replayed session is never treated
        /// as logged in. Otherwise it defers to the utility's check.
        /// </summary>
        public bool isLoginValid()
        {
            if (UIFrameworkServices.JournalService.filePlaying())
                return false;

            return ModelBrowserApplication.Utility.IsLoginValid();
        }
        
        /// <summary>
        /// Starts sign-in only when isLoginValid is false. Because that check is false during
        /// journal playback, sign-in is also attempted then.
        /// </summary>
        public void login()
        {
            var isValid = isLoginValid();
            if (!isValid)
            {
                Autodesk.Revit.AdWebServicesBaseUI.GetInstance().Login();
            }
        }
        /// <summary>
        /// The JSON is parsed into a string-to-string map on the calling thread, so malformed input
        /// throws to the caller before anything is queued. The dialog handling itself runs later on
        /// the UI thread.
        /// </summary>
        public void saveAsDialogOnOK(string jsonString)
        {
            var values = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonString);
            browser?.Dispatcher.BeginInvoke(
                new Action(delegate { SaveAsDialogHelper.OnOK(browser, values); }));
        }

        public void saveAsDialogOnCancel()
        {
            browser?.Dispatcher.BeginInvoke(
                new Action(delegate { SaveAsDialogHelper.OnCancel(browser); }));
        }

        /// <summary>
        /// Enables or disables the host window's save button. If no save-as window is found for
        /// this browser, the queued action does nothing.
        /// </summary>
        public void saveAsDialogUpdateCanSave(bool canSave)
        {
            browser?.Dispatcher.BeginInvoke(new Action(delegate
            {
                var wind = SaveAsDialogHelper.GetSaveAsCloudModelWindow(browser);
                wind?.SetHostSaveEnabled(canSave);
            }));
        }

        /// <summary>
        /// Throws when there is no web services instance or when the token is null or empty, so a
        /// caller never receives an empty token.
        /// </summary>
        public string getOAuth2Token()
        {
            string token = null;
            var ad = Autodesk.Revit.AdWebServicesBase.GetInstance();
            if (ad != null)
            {
                token = ad.GetOAuth2AccessToken();
            }
            if (token == null || token.Length == 0)
            {
                throw new System.Exception("GetOAuth2Token failed");
            }
            return token;
        }

        /// <summary>
        /// Throws only when there is no web services instance. Whatever GetUserId returns,
        /// including null, is passed through unchanged.
        /// </summary>
        public string getUserId()
        {
            string userId = null;
            var ad = Autodesk.Revit.AdWebServicesBase.GetInstance();
            if (ad != null)
            {
                userId = ad.GetUserId();
            }
            else{
                throw new System.Exception("GetUserId failed");
            }
            return userId;
        }

        /// <summary>
        /// Falls back to false when no web services instance exists.
        /// </summary>
        public bool isUsingStagingServer()
        {
            bool isUsingStagingServer = false;
            var ad = Autodesk.Revit.AdWebServicesBase.GetInstance();
            if (ad != null)
            {
                isUsingStagingServer =  ad.IsUsingStagingServer();
            }
            return isUsingStagingServer;
        }

        /// <summary>
        /// Returns the name of the stack type as produced by its ToString.
        /// </summary>
        public string getC4RStackType()
        {
            return ModelBrowserApplication.Utility.GetC4RStackType().ToString();
        }

        public string getC4RGatewayUrl()
        {
            return ModelBrowserApplication.Utility.getC4RGatewayUrl();
        }

        public string getC4RVersioningUrl()
        {
            return ModelBrowserApplication.Utility.getC4RVersioningUrl();
        }

        /// <summary>
        /// The region maps are serialized to JSON strings because these methods hand plain strings
        /// back to the page.
        /// </summary>
        public string getC4RGatewayUrlPerRegionMap()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(ModelBrowserApplication.Utility.getC4RGatewayUrlPerRegionMap());
        }

        public string getC4RVersioningUrlPerRegionMap()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(ModelBrowserApplication.Utility.getC4RVersioningUrlPerRegionMap());
        }

        public string getC4RModelUrlPerRegionMap()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(ModelBrowserApplication.Utility.getC4RModelUrlPerRegionMap());
        }

        public string getDocsUrlPerRegionMap()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(ModelBrowserApplication.Utility.getDocsUrlPerRegionMap());
        }

        public void checkUserAuthorization()
        {
            ModelBrowserApplication.Utility.CheckUserAuthorization();
        }
        
        /// <summary>
        /// Throws when OpenModelWorker.OpenModel reports false, which is the result of
        /// ExternalEventsManager.Execute for the worker.
        /// </summary>
        public void openModel(string action, string item)
        {
            if (!OpenModelWorker.OpenModel(browser, action, item))
            {
                throw new System.Exception("Open cloud model failed");
            }
        }

        /// <summary>
        /// The command runs later on the UI thread, so any exception it throws is not seen by this
        /// caller.
        /// </summary>
        public void postCommand(string cmd)
        {
            browser?.Dispatcher.BeginInvoke(
                new Action(()=> { PostCommandHelper.Execute(cmd); }));
        }

        public void launchHelp(string contextID)
        {

            ContextualHelp help = new ContextualHelp(ContextualHelpType.ContextId, contextID);
            help.Launch();
        }

        public void launchUrl(string url)
        {
            ContextualHelp help = new ContextualHelp(ContextualHelpType.Url, url);
            help.Launch();
        }

        /// <summary>
        /// Passes the browser's dispatcher to the recent-files utility, or null when there is no
        /// browser, and returns the result as indented JSON.
        /// </summary>
        public string getAllRecentFiles(bool byGroup = true)
		{
            var files = RecentFilesUtil.GetAllRecentFiles(browser?.Dispatcher, byGroup);
            return JsonConvert.SerializeObject(files, Formatting.Indented);
		}

        public void togglePin(string name)
        {
            RecentFilesUtil.TogglePin(name);
        }


        public RevitProductInfo RevitProductInfo
        {
            get; set;
        }

        /// <summary>
        /// Returns an empty string rather than the JSON text null when no product info is loaded.
        /// It reads the application-wide ProductInfo, not the RevitProductInfo property above.
        /// </summary>
        public string getRevitProductInfo()
        {
            string json = string.Empty;

            if (ModelBrowserApplication.ProductInfo != null)
                json = JsonConvert.SerializeObject(ModelBrowserApplication.ProductInfo);
            
            return json;
        }

        public bool isDebugModeEnabled(string debugModeName)
        {
            return Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet(debugModeName);
        }

        public int getRevitIniInteger(string section, string entry, int defaultValue)
        {
            return Autodesk.Revit.ApplicationServices.Application.ReadRevitIniInteger(section, entry, defaultValue);
        }
    

        /// <summary>
        /// True only when Misc/DisableProjectCreationInHome reads 1. A missing entry falls back to
        /// 0 and therefore gives false.
        /// </summary>
        public bool isProjectCreationInHomeDisabled()
        {
            return Autodesk.Revit.ApplicationServices.Application.ReadRevitIniInteger("Misc", "DisableProjectCreationInHome", defaultValue: 0) == 1;
        }

        /// <summary>
        /// Falls back to "en" when either the product info or its Language is null.
        /// </summary>
        public string getLanguage()
        {
            return ModelBrowserApplication.ProductInfo?.Language ?? "en";
        }

        public int getModelHistoryPageSize()
        {
            return ModelBrowserApplication.Utility.ModelHistoryPageSize;
        }

        public string getProductVersion()
        {
            // Falls back to a fixed version string when the product info or its version is null.
            return ModelBrowserApplication.ProductInfo?.ProductVersion ?? "2021";
        }

        public string getDefaultLocalSavingFolder()
        {
            return Autodesk.Revit.UI.RecentFileProvider.GetDefaultLocalSavingFolder();
        }

        public string getLocalStorageSnapshot()
        {
            return LocalStorageSnapshotStore.Read();
        }

        public void setLocalStorageSnapshot(string json)
        {
            LocalStorageSnapshotStore.Write(json);
        }

        public bool isRecentFilePageDisabled()
        {
            return Autodesk.Revit.UI.RecentFileProvider.IsRecentFilePageDisabled();
        }

        /// <summary>
        /// True only when CloudModel/ShowProjectsAllVersions is exactly "1". Any other text, or a
        /// missing entry, gives false.
        /// </summary>
        public bool isShowProjectsAllVersions()
        {
            string value = Autodesk.Revit.ApplicationServices.Application.ReadRevitIniString("CloudModel", "ShowProjectsAllVersions");
            return (value == "1");
        }

        public bool isFederalEnvironment()
        {
            return ModelBrowserApplication.Utility.IsFederalEnvironment();
        }

        /// <summary>
        /// False for the Autodesk360Exported product type or in a federal environment, and true
        /// otherwise. Null product info skips the product-type check and leaves only the federal
        /// check.
        /// </summary>
        public bool isFCCEnabled()
        {
            var prodInfo = ModelBrowserApplication.ProductInfo;
            if (prodInfo != null && prodInfo.ProductType == ProductType.Autodesk360Exported)
                return false;

            if (isFederalEnvironment())
                return false;

            return true;
        }

        /// <summary>
        /// The GUIDs are parsed inside the async delegate, so a malformed projectId or modelId
        /// faults the returned task instead of throwing from this method. The analytics event is
        /// recorded as soon as Promisify returns, regardless of how the publish turns out.
        /// </summary>
        public void publishModelLatestVersion(string region, string projectId, string modelId, object onSuccess, object onFailure)
        {
            var successCallback = browser.CreateJavaScriptCallback(onSuccess);
            var failureCallback = browser.CreateJavaScriptCallback(onFailure);
            PromiseHelper.Promisify(successCallback, failureCallback, async () => {
                System.Guid prjId = new System.Guid(projectId);
                System.Guid mlId = new System.Guid(modelId);
                logJournalComment("Promisify publishModelLatestVersionWithLinks");
                string res = await ModelBrowserApplication.RcmVersioningServiceClient.publishModelLatestVersionWithLinks(region, prjId, mlId).ConfigureAwait(false);
                return res;
            });
            DataAnalytics<ModelBrowserAdpAnalytics>.Instance.collectPulbishCloudModelData();
        }

        /// <summary>
        /// Follows the same flow as publishModelLatestVersion but calls the variant that publishes
        /// without links.
        /// </summary>
        public void publishModelLatestVersionWithoutLinks(string region, string projectId, string modelId, object onSuccess, object onFailure)
        {
            var successCallback = browser.CreateJavaScriptCallback(onSuccess);
            var failureCallback = browser.CreateJavaScriptCallback(onFailure);
            PromiseHelper.Promisify(successCallback, failureCallback, async () => {
                System.Guid prjId = new System.Guid(projectId);
                System.Guid mlId = new System.Guid(modelId);
                logJournalComment("Promisify publishModelLatestVersionWithoutLinks");
                string res = await ModelBrowserApplication.RcmVersioningServiceClient.publishModelLatestVersionWithoutLinks(region, prjId, mlId).ConfigureAwait(false);
                return res;
            });
            DataAnalytics<ModelBrowserAdpAnalytics>.Instance.collectPulbishCloudModelData();
        }

        /// <summary>
        /// Asks for publish info with -1 as the version argument, using the same in-delegate GUID
        /// parsing as the publish methods.
        /// </summary>
        public void getModelLatestVersionPublishInfo(string region, string projectId, string modelId, object onSuccess, object onFailure)
        {
            var successCallback = browser.CreateJavaScriptCallback(onSuccess);
            var failureCallback = browser.CreateJavaScriptCallback(onFailure);
            PromiseHelper.Promisify(successCallback, failureCallback, async () => {
                System.Guid prjId = new System.Guid(projectId);
                System.Guid mlId = new System.Guid(modelId);
                logJournalComment("Promisify getModelVersionPublishInfo");
                string res = await ModelBrowserApplication.RcmVersioningServiceClient.getModelVersionPublishInfo(region, prjId, mlId, -1).ConfigureAwait(false);
                return res;
            });
        }

        /// <summary>
        /// Unlike the versioning calls above, this await has no ConfigureAwait(false), so the rest
        /// of the delegate resumes on the captured synchronization context if there is one.
        /// </summary>
        public void getModelSWCStatusAsync(string region, string projectId, string modelId, object onSuccess, object onFailure)
        {
            var successCallback = browser.CreateJavaScriptCallback(onSuccess);
            var failureCallback = browser.CreateJavaScriptCallback(onFailure);
            PromiseHelper.Promisify(successCallback, failureCallback, async () => {
                System.Guid prjId = new System.Guid(projectId);
                System.Guid mlId = new System.Guid(modelId);
                logJournalComment("Promisify getModelSWCStatusAsync");
                string res = await ModelBrowserApplication.RcmManagementServiceClient.getModelSWCStatusAsync(region, prjId, mlId);
                return res;
            });
        }

        /// <summary>
        /// Deserializes the model list and starts one request per model while iterating, then gives
        /// all the tasks together with the success callback to Promisify. Parsing happens on the
        /// calling thread, so bad JSON or a bad GUID throws from this method; in that case any
        /// requests started for earlier models are already running. For example, three models
        /// produce three tasks in input order.
        /// </summary>
        public void getModelsPublishInfo(string jsonString, object onSuccess, object onFailure)
        {
            IList<Task<string>> tasks = new List<Task<string>>();
            var models = Newtonsoft.Json.JsonConvert.DeserializeObject<IList<ModelBrowser.RevitFileInfo>>(jsonString);
            foreach(var model in models)
            {
                System.Guid prjId = new System.Guid(model.ProjectGuid);
                System.Guid mlId = new System.Guid(model.ModelGuid);
                tasks.Add(ModelBrowserApplication.RcmVersioningServiceClient.getModelVersionPublishInfo(model.Region, prjId, mlId, -1));
            }
            var successCallback = browser.CreateJavaScriptCallback(onSuccess);
            logJournalComment("Promisify getModelVersionPublishInfo");
            PromiseHelper.Promisify(tasks, successCallback);
        }

        /// <summary>
        /// Follows the same pattern as getModelsPublishInfo, but requests each model's status from
        /// the management client.
        /// </summary>
        public void getModelsSWCStatus(string jsonString, object onSuccess, object onFailure)
        {
            IList<Task<string>> tasks = new List<Task<string>>();
            var models = Newtonsoft.Json.JsonConvert.DeserializeObject<IList<ModelBrowser.RevitFileInfo>>(jsonString);
            foreach (var model in models)
            {
                System.Guid prjId = new System.Guid(model.ProjectGuid);
                System.Guid mlId = new System.Guid(model.ModelGuid);
                tasks.Add(ModelBrowserApplication.RcmManagementServiceClient.getModelSWCStatusAsync(model.Region, prjId, mlId));
            }
            var successCallback = browser.CreateJavaScriptCallback(onSuccess);
            logJournalComment("Promisify getModelSWCStatusAsync");
            PromiseHelper.Promisify(tasks, successCallback);
        }

        /// <summary>
        /// Writes the text into the session journal. The promise methods call this to mark each
        /// request they start.
        /// </summary>
        public void logJournalComment(string comment)
        {
            UIFrameworkServices.JournalService.outputComment(comment);
        }

        public void setJavaScriptCallback(object eventStub)
        {
            // do nothing, just let js code invoke back
        }

        /// <summary>
        /// The order matters: the UDA option is toggled first, so GetHomePageUrl returns the page
        /// for the new state. The new address is then loaded, and analytics records "UDA" or
        /// "classic" depending on whether that address contains udabrowser.html.
        /// </summary>
        public void toggleHomePage()
        {
            
            browser?.Dispatcher.BeginInvoke(
                new Action(delegate()
                {
                    AddressHelper.ToggleUDAOption();
                    browser.Address = AddressHelper.GetHomePageUrl();
                    if (browser.Address.Contains("udabrowser.html"))
                    {
                        DataAnalytics<ModelBrowserAdpAnalytics>.Instance.collectToggleHomeData("UDA");
                    }
                    else
                    {
                        DataAnalytics<ModelBrowserAdpAnalytics>.Instance.collectToggleHomeData("classic");
                    }
                })
            );
        }

        /// <summary>
        /// Forwards the JSON payload and duration to analytics. The duration defaults to 0 when it
        /// is omitted.
        /// </summary>
        public void collectData(string jsonString, long duration = 0)
        {
            DataAnalytics<ModelBrowserAdpAnalytics>.Instance.collectData(jsonString, duration);
        }

        /// <summary>
        /// Returns the UITheme as an int. If reading the theme throws the API's
        /// ApplicationException, the message is journaled and Light is returned; other exception
        /// types still propagate.
        /// </summary>
        public int getCurrentTheme()
        {
            if (forceLightTheme)
                return (int)UITheme.Light;

            UITheme theme = UITheme.Light;
            try
            {
                theme = UIThemeManager.CurrentTheme;
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException ex)
            {
                UIFrameworkServices.JournalService.outputComment("Failed to GetCurrentTheme: " + ex.Message);
            }

            return (int)theme;
        }

        public bool isInsightEnabled()
        {
            return ModelBrowserApplication.Utility.IsInsightEnabled();
        }

        /// <summary>
        /// When this debug mode is set, the insight URLs come from fixed values chosen by
        /// isUsingStagingServer rather than from the utility.
        /// </summary>
        private bool SkipFetchInsightURL
        {
            get {
                return isDebugModeEnabled("TestMyinsightsForPackageBuild");
            }
        }

        /// <summary>
        /// Besides returning the URL, this registers the URL and each non-empty support URL with
        /// WebViewer as allowed web resources. A null or empty main URL is still returned but is
        /// not registered.
        /// </summary>
        public string getInsightUrl()
        {
            string url;
            if (SkipFetchInsightURL)
            {
                url = isUsingStagingServer() ?
                   "https://insights-staging.example/mfe-inproduct-insights/current/index.html":
                   "https://insights.example/mfe-inproduct-insights/current/index.html";
            }
            else
            {
                url = ModelBrowserApplication.Utility.GetInsightUrl();
            }

            if(!string.IsNullOrEmpty(url))
            {
                WebViewer.RegisterAllowedWebResource(url);
            }

            foreach (string addUrl in getInsightSupportURLs())
            {
                if (!string.IsNullOrEmpty(addUrl))
                {
                    WebViewer.RegisterAllowedWebResource(addUrl);
                }
            }
            return url;
        }

        /// <summary>
        /// Unlike getInsightUrl, this registers nothing with WebViewer and only picks the fixed or
        /// utility-provided health URL.
        /// </summary>
        public string getInsighthealthUrl()
        {
            if (SkipFetchInsightURL)
            {
                return isUsingStagingServer() ?
                   "https://reporting-staging.example/insights/v1/health" :
                   "https://reporting.example/insights/v1/health";
            }
            else
            {
                return ModelBrowserApplication.Utility.GetInsighthealthUrl();
            }
        }

        /// <summary>
        /// In debug mode this returns three fixed entries, and only the third depends on the
        /// staging check.
        /// </summary>
        private IEnumerable<string> getInsightSupportURLs()
        {
            if (SkipFetchInsightURL)
            {
                return [
                    "https://assets-one.example",
                    "https://assets-two.example",
                    isUsingStagingServer() ?
                      "https://frontend-staging.example" : "https://frontend.example"
                     ];
            }
            else
            {
                return ModelBrowserApplication.Utility.GetInsightSupportURLs();
            }
        }
    }

    /// <summary>
    /// Carries an open request into ExternalEventsManager. When Execute later runs with the
    /// UIApplication, it forwards the stored action, the item JSON and UIControl to
    /// OpenModelWrapper.
    /// </summary>
    public class OpenModelWorker : IExternalEventWorker
    {
        /// <summary>
        /// OpenModel assigns this before queuing the worker, and Execute passes it to
        /// OpenModelWrapper.
        /// </summary>
        public Control UIControl { get; set; }
        private string m_itemJsonString;
        private string m_action;
        public OpenModelWorker(string action, string item)
        {
            m_action = action;
            m_itemJsonString = item;
        }
        public void Execute(UIApplication revitApp)
        {
            OpenModelWrapper.Execute(revitApp, UIControl, m_action, m_itemJsonString);
        }

        public string GetName()
        {
            return "OpenCloudModelWorker";
        }

        /// <summary>
        /// Builds a worker bound to the given control and returns whatever
        /// ExternalEventsManager.Execute reports for it.
        /// </summary>
        public static bool OpenModel(Control control, string action, string item)
        {
            OpenModelWorker worker = new OpenModelWorker(action, item);
            worker.UIControl = control;
            return ExternalEventsManager.Instance.Execute(worker);
        }
    }
}
