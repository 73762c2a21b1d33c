/*
 * Serves as the COM-visible object that the embedded web page calls into, and as an event observer
 * that pushes host-side updates back to that page. Script calls arrive as lowercase methods that
 * mostly take JSON strings. Each one deserializes its input, forwards it to the Controller and its
 * CacheDataManager, and returns JSON or nothing. The page first registers its JavaScript functions
 * through the set...Callback methods, which wrap and store them. The PascalCase methods and
 * HandleEvent later invoke those stored callbacks with serialized data. Controller is not set by
 * the constructor, so several methods check it and return null or do nothing while it is unset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Autodesk.Lightbox.Controllers;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.LightboxUI.ChangesReview
{
    // script interface class returned from browser instance to script
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class ChangesReviewBrowserInterop : IEventObserver
    {
        /// <summary>
        /// Assigned after construction; until then getCoordinationModelData,
        /// getCoordinationModelsData and getModelChangesBetweenVersions return null, and
        /// handleNoInternetRetry, onAppInitialized and setModelVersionsContext do nothing.
        /// </summary>
        public ChangesReviewController Controller { get; internal set; }

        /// <summary>
        /// A new random value is generated for each instance.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        private string _language;
        /// <summary>
        /// Holds the last theme reported to the page; UpdateTheme compares against it so the page
        /// is notified only when the theme actually changes.
        /// </summary>
        private UITheme _themeData;
        /// <summary>
        /// Used only to wrap page-supplied script functions into IJavaScriptCallback objects in the
        /// setters below.
        /// </summary>
        private WebBrowserControl _webControl;

        /// <summary>
        /// Each callback field holds a page function registered through its matching setter and
        /// stays null until the page registers one; every setter disposes the previous wrapper
        /// before storing the new one, so re-registering does not leave the old wrapper alive.
        /// </summary>
        private IJavaScriptCallback _rvtThemeDataUpdatedCallback;
        private IJavaScriptCallback _rvtCoordinationModelsUpdateAllCallback;
        private IJavaScriptCallback _rvtCoordinationModelsAddedOrModifiedCallback;
        private IJavaScriptCallback _rvtCoordinationModelsDeletedCallback;
        private IJavaScriptCallback _rvtShowLoadingCallback;
        private IJavaScriptCallback _rvtEventCallback;
        private IJavaScriptCallback _rvtGetSelectedChangedObjectsCallback;

        public ChangesReviewBrowserInterop(WebBrowserControl webControl, string language, UITheme currentThemeData)
        {
            // Copies this thread's cultures into the process-wide defaults, so threads that never
            // set their own culture format text and look up resources the same way as the creating
            // thread.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;

            // A null or empty language falls back to "en"; getLanguage hands this value back to
            // the page.
            _language = !string.IsNullOrEmpty(language) ? language : "en";
            _themeData = currentThemeData;
            _webControl = webControl;
        }

        /// <summary>
        /// Receives host events as (name, payload). A two-element "ThemeChanged" event whose
        /// payload is a UITheme is handled through UpdateTheme and not forwarded. Every other event
        /// is passed unchanged to the page's event callback, including a ThemeChanged whose payload
        /// is missing or not a UITheme, and any null parameter array or array of another length.
        /// </summary>
        public void HandleEvent(params object[] parameters)
        {
            bool invokeJSCallback = true;

            if (parameters != null && parameters.Length == 2)
            {
                String eventName = (parameters[0] as String);

                if (string.Equals(eventName, "ThemeChanged"))
                {
                    // The as-cast yields null when the payload is not a boxed UITheme, so such an
                    // event falls through to the generic callback.
                    UITheme? parameter = (parameters[1] as UITheme?);
                    if (parameter.HasValue)
                    {
                        UpdateTheme(parameter.Value);
                        invokeJSCallback = false;
                    }
                }
            }

            if (invokeJSCallback)
            {
                JavaScriptHelper.InvokeJavaScriptCallback(_rvtEventCallback, parameters);
            }
        }

        internal void AddedOrUpdatedData(Dictionary<string/*ItemId*/, JSCoordinationModel> dataAddedOrUpdated)
        {
            ;
        }

        internal void DeletedData(List<string/*ItemId*/> data)
        {
            ;
        }

        public string getLanguage() => _language;

        /// <summary>
        /// Returns the enum's underlying integer, so the page receives a number rather than a name.
        /// </summary>
        public int getCurrentTheme() => (int)_themeData;

        /// <summary>
        /// Looks up one coordination model in the current document's cache by the page-supplied key
        /// and returns it as JSON. The method returns null when Controller or its cache is missing
        /// or when an exception is logged. When the current document has no cache, cm is null and
        /// the result is the JSON text "null".
        /// </summary>
        public string getCoordinationModelData(string dataSource)
        {
            string outCoordinationModelData = null;

            try
            {
                if (Controller != null && Controller.CacheDataManager != null)
                {
                    var cm = Controller.CacheDataManager.GetCurrentDocData()?.GetJSCoordinationModel(dataSource);
                    outCoordinationModelData = JsonConvert.SerializeObject(cm);
                }
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "31-Jan-2023");
            }

            return outCoordinationModelData;
        }

        public string getCoordinationModelsData()
        {
            string outCoordinationModelsData = null;

            try
            {
                if (Controller != null && Controller.CacheDataManager != null)
                {
                    var cms = Controller.CacheDataManager.GetCurrentDocData()?.GetJSCoordinationModelsList();
                    // The anonymous wrapper makes the page receive {"CoordinationModels": [...]},
                    // or {"CoordinationModels": null} when the current document has no cache.
                    var outCMsData = new { CoordinationModels = cms };
                    outCoordinationModelsData = JsonConvert.SerializeObject(outCMsData);
                }
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "31-Jan-2023");
            }

            return outCoordinationModelsData;
        }

        /// <summary>
        /// Both versions arrive as JSON. Malformed input throws inside the try, so the method
        /// returns null, and it does the same when the controller yields no changes. The lookup is
        /// awaited for the document that is current at call time.
        /// </summary>
        public async Task<string> getModelChangesBetweenVersions(string itemId, string prevVersion, string refVersion)
        {
            string changesData = null;

            try
            {
                JSVersion prevVersionJS = JsonConvert.DeserializeObject<JSVersion>(prevVersion);
                JSVersion refVersionJS = JsonConvert.DeserializeObject<JSVersion>(refVersion);

                if (Controller != null && Controller.CacheDataManager != null)
                {
                    var changes = await Controller.GetOrRequestModelChangesBetweenVersions(Controller.CacheDataManager.CurrentDoc, itemId, prevVersionJS, refVersionJS);
                    if (changes != null)
                    {
                        changesData = JsonConvert.SerializeObject(changes);
                    }
                }
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "16-Feb-2023");
            }

            return changesData;
        }

        /// <summary>
        /// Opens help for a context identifier; launchUrl below uses the same mechanism with a URL
        /// instead.
        /// </summary>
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
        /// Deserializes the page's visibility flags and stores a filter on the current document
        /// through the controller. Each filter field receives the negation of its flag. For
        /// example, AddedOn true, DeletedOn false and ModifiedOn false yield Added false, Deleted
        /// true and Modified true.
        /// </summary>
        public void setChangesSummaryVisibility(string changesSummaryVisibility)
        {
            try
            {
                JSChangesSummaryVisibilityChange jsonChangesSummaryVisibility = JsonConvert.DeserializeObject<JSChangesSummaryVisibilityChange>(changesSummaryVisibility);
                if (jsonChangesSummaryVisibility != null && Controller.CacheDataManager != null)
                {
                    Document curDoc = Controller.CacheDataManager.CurrentDoc;
                    if (curDoc != null)
                    {
                        bool isAddedOn = !jsonChangesSummaryVisibility.AddedOn;
                        bool isDeleteOn = !jsonChangesSummaryVisibility.DeletedOn;
                        bool isModifedOn = !jsonChangesSummaryVisibility.ModifiedOn;
                        ChangesContext.Filter newFilter = new ChangesContext.Filter() { Added = isAddedOn, Deleted = isDeleteOn, Modified = isModifedOn };
                        Controller.SetChangesFilterContext(curDoc, newFilter);
                    }
                }
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "09-Aug-2023");
            }
        }

        /// <summary>
        /// Passes the item and model context straight back to the page's selected-objects callback
        /// without parsing either.
        /// </summary>
        public void setSelectedItemIdForModel(string item, string modelContext)
        {
            try
            {
                JavaScriptHelper.InvokeJavaScriptCallback(_rvtGetSelectedChangedObjectsCallback, item, modelContext);
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "09-Aug-2023");
            }
        }

        /// <summary>
        /// Only a tree item carrying at least one changed object updates the selection context, and
        /// an item whose Objects list is null or empty is ignored. The list becomes a HashSet, so
        /// objects that compare equal collapse into one before reaching the controller. A
        /// modelContext of "null" deserializes to null and is passed on as such.
        /// </summary>
        public void setSelectedItemDataForModel(string itemData, string modelContext)
        {
            try
            {
                JSTreeItemData jsTreeItemData = JsonConvert.DeserializeObject<JSTreeItemData>(itemData);
                JSModelVersions jsModelContext = JsonConvert.DeserializeObject<JSModelVersions>(modelContext);

                if (jsTreeItemData != null)
                {
                    List<JSChangedObject> validChangesObj = new List<JSChangedObject>();
                    if (jsTreeItemData.Objects != null)
                    {
                        validChangesObj = new List<JSChangedObject>(jsTreeItemData.Objects);
                    }
                    if (validChangesObj.Any() && Controller.CacheDataManager != null)
                    {
                        Document curDoc = Controller.CacheDataManager.CurrentDoc;
                        if (curDoc != null)
                        {
                            Controller.SetSelectedObjectsContext(curDoc, jsTreeItemData.ItemId, jsTreeItemData.IsLeaf, validChangesObj.ToHashSet(), jsModelContext);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "09-Aug-2023");
            }
        }

        public void showObject(string changedObject, string modelContext)
        {
            // The zoom happens only when this debug mode is set; otherwise the call is silently
            // ignored.
            if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("Lightbox_ZoomInToSubelement"))
            {
                try
                {
                    JSChangedObject jsChangedObject = JsonConvert.DeserializeObject<JSChangedObject>(changedObject);
                    JSModelVersions jsModelContext = JsonConvert.DeserializeObject<JSModelVersions>(modelContext);

                    if (jsChangedObject != null && jsModelContext != null)
                    {
                        Controller.ShowObject(jsChangedObject, jsModelContext);
                    }
                }
                catch (Exception ex)
                {
                    Application.PostInHouseDbgWarn(ex.Message, "John Doe", "24-Jun-2025");
                }
            }
        }

        /// <summary>
        /// Builds an attribute map from the waypoint, skipping entries with an empty name, and a
        /// repeated name keeps its last value. For example, [{a,"1"},{a,"2"},{"" ,"x"}] becomes
        /// {a:"2"}. Nothing is recorded when the waypoint name is empty or no named attribute
        /// remains.
        /// </summary>
        public void instrumentData(string data)
        {
            try
            {
                JSADPWaypoint jsADPWaypoint = JsonConvert.DeserializeObject<JSADPWaypoint>(data);

                if (jsADPWaypoint != null && !string.IsNullOrEmpty(jsADPWaypoint.Waypoint))
                {
                    Dictionary<string, string> attributes = new Dictionary<string, string>();

                    if (jsADPWaypoint.Attributes != null)
                    {
                        foreach (JSADPAttribute attribute in jsADPWaypoint.Attributes)
                        {
                            if (!string.IsNullOrEmpty(attribute.Name))
                            {
                                attributes[attribute.Name] = attribute.Value;
                            }
                        }
                    }

                    if (attributes.Any())
                    {
                        Controller.Instrument(jsADPWaypoint.Waypoint, attributes);
                    }
                }
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "05-Dec-2023");
            }
        }

        public string getSupportedFileExtensions()
        {
            // The fixed list is returned as the JSON array string ["rvt","dwg","ifc","nwc","nwd"].
            List<string/*fileExtension*/> supportedExtensions = new() { "rvt", "dwg", "ifc", "nwc", "nwd" };
            string supportedExtensionsJson = JsonConvert.SerializeObject(supportedExtensions);
            return supportedExtensionsJson;
        }

        /// <summary>
        /// True only when a web-services instance exists, reports a login, and that login has not
        /// expired.
        /// </summary>
        public bool isLoginValid()
        {
            bool isAuthenticated = false;
            AdWebServicesBase adWebServicesBaseInstance = AdWebServicesBase.GetInstance();
            if (adWebServicesBaseInstance != null)
            {
                isAuthenticated = adWebServicesBaseInstance.IsLoggedIn() && !adWebServicesBaseInstance.IsLoginExpired();
            }

            return isAuthenticated;
        }

        /// <summary>
        /// Starts the interactive login only when isLoginValid is false, so an existing valid
        /// session is left untouched.
        /// </summary>
        public void login()
        {
            if (!isLoginValid())
            {
                AdWebServicesBaseUI adWebServicesBaseUIInstance = AdWebServicesBaseUI.GetInstance();
                adWebServicesBaseUIInstance.Login();
            }
        }

        /// <summary>
        /// Reloads the online page only when some network interface reports availability; otherwise
        /// the retry does nothing.
        /// </summary>
        public void handleNoInternetRetry()
        {
            try
            {
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    if (Controller != null)
                    {
                        Controller.LoadOnlinePage();
                    }
                }
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message, "John Doe", "08-Jun-2023");
            }
        }

        /// <summary>
        /// The page reports that its startup finished; the notice is forwarded to the controller
        /// when one is set.
        /// </summary>
        public void onAppInitialized()
        {
            if(Controller != null)
            {
                Controller.OnPageInitialized();
            }
        }

        public void setThemeDataUpdatedCallback(object javascriptCallback)
        {
            _rvtThemeDataUpdatedCallback?.Dispose();
            _rvtThemeDataUpdatedCallback = _webControl.CreateJavaScriptCallback(javascriptCallback);
        }

        public void setCoordinationModelsUpdateAllCallback(object javascriptCallback)
        {
            _rvtCoordinationModelsUpdateAllCallback?.Dispose();
            _rvtCoordinationModelsUpdateAllCallback = _webControl.CreateJavaScriptCallback(javascriptCallback);
        }

        public void setCoordinationModelsAddedOrModifiedCallback(object javascriptCallback)
        {
            _rvtCoordinationModelsAddedOrModifiedCallback?.Dispose();
            _rvtCoordinationModelsAddedOrModifiedCallback = _webControl.CreateJavaScriptCallback(javascriptCallback);
        }

        public void setCoordinationModelsDeletedCallback(object javascriptCallback)
        {
            _rvtCoordinationModelsDeletedCallback?.Dispose();
            _rvtCoordinationModelsDeletedCallback = _webControl.CreateJavaScriptCallback(javascriptCallback);
        }

        public void setShowLoadingCallback(object javascriptCallback)
        {
            _rvtShowLoadingCallback?.Dispose();
            _rvtShowLoadingCallback = _webControl.CreateJavaScriptCallback(javascriptCallback);
        }

        public void setEventCallback(object javascriptCallback)
        {
            _rvtEventCallback?.Dispose();
            _rvtEventCallback = _webControl.CreateJavaScriptCallback(javascriptCallback);
        }

        public void setGetSelectedChangedObjectsCallback(object javascriptCallback)
        {
            _rvtGetSelectedChangedObjectsCallback?.Dispose();
            _rvtGetSelectedChangedObjectsCallback = _webControl.CreateJavaScriptCallback(javascriptCallback);
        }

        /// <summary>
        /// A null or empty string clears the context by passing null, while any other text is
        /// deserialized. The controller receives whatever document is current, which can itself be
        /// null.
        /// </summary>
        public void setModelVersionsContext(string modelVersionsContext)
        {
            if (Controller != null)
            {
                JSModelVersions jsModelVersions = null;
                if (!string.IsNullOrEmpty(modelVersionsContext))
                {
                    jsModelVersions = JsonConvert.DeserializeObject<JSModelVersions>(modelVersionsContext);
                }

                if (Controller.CacheDataManager != null)
                {
                    Document curDoc = Controller.CacheDataManager.CurrentDoc;
                    Controller.SetModelVersionsContext(curDoc, jsModelVersions);
                }
            }
        }

        /// <summary>
        /// Notifies the page only on a real change, so repeated ThemeChanged events with the same
        /// theme produce a single callback.
        /// </summary>
        public void UpdateTheme(Autodesk.Revit.UI.UITheme currentThemeData)
        {
            if (currentThemeData != _themeData)
            {
                _themeData = currentThemeData;
                JavaScriptHelper.InvokeJavaScriptCallback(_rvtThemeDataUpdatedCallback, _themeData);
            }
        }

        /// <summary>
        /// Sends a full refresh as one JSON string with CoordinationModels and ModelVersionsContext
        /// properties. Unlike the incremental callbacks below, it is sent even when the list is
        /// null or empty.
        /// </summary>
        public void AllCoordinationModelsUpdatedCallback(List<JSCoordinationModel> cms, JSModelVersions ctx)
        {
            var jsChangesReviewData = new { CoordinationModels = cms, ModelVersionsContext = ctx };
            string jsDataStr = JsonConvert.SerializeObject(jsChangesReviewData);
            JavaScriptHelper.InvokeJavaScriptCallback(_rvtCoordinationModelsUpdateAllCallback, jsDataStr);
        }

        /// <summary>
        /// Sends an incremental update containing only the dictionary values, wrapped in the
        /// interop data type; a null or empty dictionary sends nothing.
        /// </summary>
        public void CoordinationModelsAddedOrUpdatedCallback(Dictionary<string/*ItemId*/, JSCoordinationModel> addedOrUpdated)
        {
            if (addedOrUpdated != null && addedOrUpdated.Count > 0)
            {
                var jsChangesReviewData = new JSChangesReviewInteropData();
                jsChangesReviewData.CoordinationModels = new List<JSCoordinationModel>(addedOrUpdated.Values);
                string jsDataStr = JsonConvert.SerializeObject(jsChangesReviewData);

                JavaScriptHelper.InvokeJavaScriptCallback(_rvtCoordinationModelsAddedOrModifiedCallback, jsDataStr);
            }
        }

        /// <summary>
        /// Sends the deleted item ids as a JSON string array, for example ["a","b"]; a null or
        /// empty list sends nothing.
        /// </summary>
        public void CoordinationModelsDeletedCallback(List<string/*ItemId*/> deleted)
        {
            if (deleted != null && deleted.Count > 0)
            {
                string jsDataStr = JsonConvert.SerializeObject(deleted);

                JavaScriptHelper.InvokeJavaScriptCallback(_rvtCoordinationModelsDeletedCallback, jsDataStr);
            }
        }

        /// <summary>
        /// The flag is passed as a bool, not serialized to a JSON string like the other pushes.
        /// </summary>
        public void ShowLoadingCallback(bool showLoading)
        {
            JavaScriptHelper.InvokeJavaScriptCallback(_rvtShowLoadingCallback, showLoading);
        }

    }
}
