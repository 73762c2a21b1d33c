/*
 * Connects a web page hosted in a WebBrowserControl to a registry of micro apps.
 * SetupMicroAppManagementHost builds a MicroAppManagementHost, exposes it to page script as a host
 * object and injects an embedded script once the browser is initialized. The page then calls the
 * host's Task-returning methods to open or close micro apps, list supported APIs and read the
 * disable state. Opening and closing go through the IMicroAppManagementCollector service, which
 * MicroAppManagementCollector implements with a static table that maps a document key and a url
 * fragment to show and close callbacks.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using UserInterfaceUtility.Framework;
using Autodesk.Revit.WebUI.Oui;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
#nullable disable

namespace Autodesk.Revit.WebUI.MicroAppManagement
{
    /// <summary>
    /// Defines the HostRest support APIs.
    /// </summary>

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MicroAppManagementHost
    {
        /// <summary>
        /// Only entry in SupportedEvents, so isSupportedEvent accepts no other name;
        /// FireDisablePanelEvent raises it toward this host's browser.
        /// </summary>
        private static readonly string DisableStateChangedEventName = "disable-state-changed";
        Document RegisteredDocument;
        UIApplication UIApp;
        string Url = "";
        List<string> SupportedHostAPIs = new List<string>();
        /// <summary>
        /// When true, CloseSelf hands the close to ApiUtils.EnsureApiContext; when false, the close
        /// runs directly on the calling thread.
        /// </summary>
        private bool CloseMicroAppAsync = true;
        private static readonly string[] SupportedEvents = { DisableStateChangedEventName };
        private WebBrowserControl BrowserControl;

        /// <summary>
        /// The manifest name is the fixed namespace prefix plus resourceName. A missing resource or
        /// any exception posts a debug warning and yields null, which the caller treats as nothing
        /// to inject.
        /// </summary>
        private static string GetEmbeddedResourceString(string resourceName)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string resourcePath = $"Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.MicroAppManagement.Scripts.{resourceName}";

                using (Stream stream = assembly.GetManifestResourceStream(resourcePath))
                {
                    if (stream == null)
                    {
                        Application.PostInHouseDbgWarn($"Could not load {resourceName}", "Jordan Smith", "11/27/2025");
                        return null;
                    }

                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn($"Could not load {resourceName}: {ex.Message}", "Jordan Smith", "11/27/2025");
                return null;
            }
        }

        /// <summary>
        /// The script is only added from an IsBrowserInitializedChanged event raised after this
        /// subscription. supportedHostAPIs is copied into a new list, so later changes to the
        /// caller's array are not seen, and a null array makes ToList throw ArgumentNullException.
        /// </summary>
        public static MicroAppManagementHost SetupMicroAppManagementHost(UIApplication application, Document document, WebBrowserControl browserControl, string url, string[] supportedHostAPIs, bool closeMicroAppAsync = true, bool onlyCloud = false)
        {
            MicroAppManagementHost host = new MicroAppManagementHost
            {
                Url = url,
                SupportedHostAPIs = supportedHostAPIs.ToList(),
                UIApp = application,
                RegisteredDocument = document,
                CloseMicroAppAsync = closeMicroAppAsync,
                BrowserControl = browserControl
            };
            // Runs on each host-object registration request, so every registration exposes this
            // one host instance.
            browserControl.RegisterHostObjects += delegate (object _, RegisterHostObjectsEventArgs e)
            {
                e.RegisterHostObject("MicroAppManagementHostBridge", host);
            };
            browserControl.IsBrowserInitializedChanged += async (_, e) =>
            {
                if (!e.IsBrowserInitialized)
                    return;

                // Nothing is injected while the Forma connected client is disabled for the
                // application; a null application is passed on as null.
                if (Utilities.IsFormaConnectedClientDisabled(application?.Application))
                    return;

                string scriptContents = GetEmbeddedResourceString("MicroAppManagementHost.js");
                if (string.IsNullOrEmpty(scriptContents))
                    return;

                await browserControl.AddScriptToExecuteOnDocumentCreated(scriptContents);
            };
            return host;
        }

        /// <summary>
        /// Exact, case-sensitive comparison: "disable-state-changed" returns true,
        /// "Disable-State-Changed" false.
        /// </summary>
        public bool isSupportedEvent(string eventName)
        {
            return Array.Exists(SupportedEvents, (string name) => name == eventName);
        }

        /// <summary>
        /// The returned task is already completed in both branches, so script callers resume before
        /// the close has necessarily finished.
        /// </summary>
        public Task CloseSelf()
        {
            if (CloseMicroAppAsync)
            {
                ApiUtils.EnsureApiContext((UIApp) => CloseMicroAppInternal());
            }
            else
            {
                CloseMicroAppInternal();
            }

            return Task.CompletedTask;
        }

        private void CloseMicroAppInternal()
        {
            // A null UIApp, Application or service makes the close a no-op, and the Task from
            // CloseMicroApp is not awaited. The close uses the stored Url and RegisteredDocument,
            // not the page's current address.
            var microAppManagementCollector = UIApp?.Application?.GetInternalExtendedApiService<IMicroAppManagementCollector>();
            if (microAppManagementCollector != null)
            {
                microAppManagementCollector.CloseMicroApp(RegisteredDocument, Url);
            }
        }

        /// <summary>
        /// Wraps each name in quotes and joins them into JSON array text: names a and b give
        /// ["a","b"], while an empty list gives [""].
        /// </summary>
        public Task<string> GetSupportedHostAPIs()
        {
            return Task.FromResult($"[\"{string.Join("\",\"", SupportedHostAPIs)}\"]");
        }

        public Task Open(string url)
        {
            // The lambda's UIApp parameter, supplied by EnsureApiContext, hides the field. The url
            // comes from the caller and is matched by substring in ShowMicroApp, whose Task is not
            // awaited.
            ApiUtils.EnsureApiContext((UIApp) =>
            {
                var microAppManagementCollector = UIApp?.Application?.GetInternalExtendedApiService<IMicroAppManagementCollector>();
                if (microAppManagementCollector == null)
                {
                    return;
                }

                microAppManagementCollector.ShowMicroApp(RegisteredDocument, url);
            });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reports false, meaning not disabled, whenever there is no active document. Otherwise
        /// Utilities.ShouldDisableMicroApp decides for the active document, which can differ from
        /// RegisteredDocument.
        /// </summary>
        public Task<bool> GetDisableState()
        {
            Document document = null;

            try
            {
                document = UIApp?.ActiveUIDocument?.Document;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // This is expected when there's no active document
                document = null;
            }

            bool isDocumentDisabled = document == null ? false : Utilities.ShouldDisableMicroApp(document);
            return Task.FromResult(isDocumentDisabled);
        }

        public void FireDisablePanelEvent(bool bDisable)
        {
            OuiHostEventsManager.Instance.FireEvent(BrowserControl, DisableStateChangedEventName, bDisable);
        }
    }

    /// <summary>
    /// Collect the methods that will be called from the Host level to the MicroApp presenter level
    /// </summary>
    public class MicroAppManagementCollector : IMicroAppManagementCollector
    {
        /// <summary>
        /// Shared by every collector instance: the outer key comes from GetKeyFromDocument, the
        /// inner key is a registered url fragment, and the value holds that fragment's show and
        /// close callbacks.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, (ShowMicroapp showMicroapp, CloseMicroapp closeMicroapp)>> _callbacks = new ConcurrentDictionary<string, ConcurrentDictionary<string, (ShowMicroapp showMicroapp, CloseMicroapp closeMicroapp)>>();

        /// <summary>
        /// Bucket key shared by null documents and all documents that are not cloud models;
        /// ShowMicroApp also searches this bucket as a fallback.
        /// </summary>
        private static readonly string NonDocumentSensitiveKey = Guid.Empty.ToString();

        /// <summary>
        /// Register a microapp and its closer Callback associated with a specific url
        /// </summary>
        /// <param name="document">Open document</param>
        /// <param name="url">  The registered microapp </param>
        /// <param name="showMicroappCallback">  The registered showing callback </param>
        /// <param name="closeMicroappCallback">  The registered closing callback </param>
        public void RegisterMicroApp(Document document, string url, ShowMicroapp showMicroappCallback, CloseMicroapp closeMicroappCallback)
        {
            // A url already registered under the same key keeps its first callbacks, so a repeat
            // registration with new callbacks is ignored rather than replacing them.
            string key = GetKeyFromDocument(document);
            if (!_callbacks.ContainsKey(key))
            {
                _callbacks.TryAdd(key, new ConcurrentDictionary<string, (ShowMicroapp showMicroapp, CloseMicroapp closeMicroapp)>());
            }

            if (_callbacks[key].ContainsKey(url))
            {
                //app was already added to the list, do nothing
                return;
            }

            _callbacks[key].TryAdd(url, (showMicroappCallback, closeMicroappCallback));
        }

        /// <summary>
        /// Looks under the document's key first, then in the shared non-document bucket; when
        /// neither has a match, SearchAgnosticDocumentCallbacks throws ArgumentException. For a
        /// null or non-cloud document, both lookups use the same bucket.
        /// </summary>
        public async Task<bool> ShowMicroApp(Document document, string url)
        {
            string key = GetKeyFromDocument(document);
            _callbacks.TryGetValue(key, out var docCallbacks);
            if (docCallbacks != null)
            {
                foreach (var keyItem in docCallbacks)
                {
                    // A registered key matches when it occurs anywhere in url, so key "app-a"
                    // matches "/app-a/index.html?x=1". The first match in enumeration order wins,
                    // and ConcurrentDictionary guarantees no fixed order.
                    if (url.Contains(keyItem.Key))
                    {
                        var result = await keyItem.Value.showMicroapp(url);
                        return result;
                    }
                }

                var resultAgnostic = await SearchAgnosticDocumentCallbacks(url);
                return resultAgnostic;
            }
            else
            {
                //if the document doesn't have a specific callback, try to find it in the non-document sensitive callbacks
                var result = await SearchAgnosticDocumentCallbacks(url);
                return result;
            }
        }

        /// <summary>
        /// Throws when nothing is registered in the shared bucket or no key there occurs in url;
        /// otherwise returns the first matching show callback's result.
        /// </summary>
        private async Task<bool> SearchAgnosticDocumentCallbacks(string url)
        {
            if (!_callbacks.TryGetValue(NonDocumentSensitiveKey, out var agnosticDocCallbacks))
            {
                throw new System.ArgumentException("The document is not registered.");
            }

            foreach (var keyItem in agnosticDocCallbacks)
            {
                if (url.Contains(keyItem.Key))
                {
                    var result = await keyItem.Value.showMicroapp(url);
                    return result;
                }
            }

            throw new System.ArgumentException($"The microapp {url} is not registered.");
        }

        /// <summary>
        /// Uses the same substring rule but checks only the document's own bucket, without
        /// ShowMicroApp's fallback. For a cloud document, a url registered only in the shared
        /// bucket therefore returns false.
        /// </summary>
        public bool IsLinkForMicroApp(Document document, string url)
        {
            string key = GetKeyFromDocument(document);
            if (!_callbacks.TryGetValue(key, out var docCallbacks))
            {
                return false;
            }

            foreach (var keyItem in docCallbacks)
            {
                if (url.Contains(keyItem.Key))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike ShowMicroApp, the url must equal a registered key exactly; the callbacks stay
        /// registered after closing.
        /// </summary>
        public async Task CloseMicroApp(Document document, string url)
        {
            string key = GetKeyFromDocument(document);
            if (!_callbacks.ContainsKey(key))
            {
                throw new System.ArgumentException("The document is not registered.");
            }

            if (!_callbacks[key].ContainsKey(url))
            {
                throw new System.ArgumentException($"The microapp {url} is not registered.");
            }

            await _callbacks[key][url].closeMicroapp();
        }

        public void UnRegisterMicroApp(Document document, string url)
        {
            string key = GetKeyFromDocument(document);
            if (!_callbacks.ContainsKey(key))
            {
                throw new System.ArgumentException("The document is not registered.");
            }

            if (!_callbacks[key].ContainsKey(url))
            {
                throw new System.ArgumentException($"The microapp {url} is not registered.");
            }

            _callbacks[key].TryRemove(url, out _);
            // Removing the last url also drops the document's bucket, so later Close or UnRegister
            // calls for that document report it as not registered.
            if (_callbacks[key].Count == 0)
            {
                _callbacks.TryRemove(key, out _);
            }
        }

        /// <summary>
        /// Cloud models get their own bucket keyed by CloudModelGUID. Every other document falls
        /// into the shared bucket, as null does, so two local documents see each other's
        /// registrations.
        /// </summary>
        private string GetKeyFromDocument(Document document)
        {
            if (document == null)
            {
                return NonDocumentSensitiveKey;
            }

            if (document.IsModelInCloud)
            {
                // [CRITICAL] Each branch after forking received a different id(branch id), but they should be the same
                return document.CloudModelGUID.ToString();
            }
            else
            {
                return NonDocumentSensitiveKey;
            }
        }
    }
}
