/*
 * Links each open Revit document to its active Forma scenario and keeps one reconnecting web
 * socket per scenario context, turning analysis status messages from that socket into Revit
 * notifications. Init runs only when a debug mode flag is set. It registers the link-click
 * callback and hooks document created, opened and closing events plus active-scenario changes, and
 * each of these ends in Connect. Two shared dictionaries tie contexts to their client and document
 * set, and documents back to contexts; Connect fills them, while document closing and
 * RemoveOneConnection empty them. Incoming messages are parsed, mapped to text, icon and link
 * data, and posted inside the API context; clicks on those links return through Callback.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Net.WebSockets;

using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.WebUI.MicroAppManagement;
using static Autodesk.Revit.Addin.FormaAnalysisUI.Application;
using Autodesk.Revit.Addin.FormaAnalysisUI.Properties;

namespace Autodesk.Revit.Addin.FormaNotificationsManager
{
    public class FormaNotificationsManager
    {
        /// <summary>
        /// Local icon choice that PostNotification maps onto the UI notification icon enum.
        /// </summary>
        public enum Icon
        {
            Information,
            Success,
            Warning,
            Error
        }

        public enum Duration {
            AlwaysOn,
            Long,
            Short
        }

        /// <summary>
        /// Translates the local Icon and Duration into the UI enums and forwards every string
        /// unchanged. Information has no case of its own and keeps the eInformation start value,
        /// and any unmatched duration keeps eShort. The context passed here is the same key that
        /// NotificationLinkClicked later looks up in loadedScenarios.
        /// </summary>
        public static void PostNotification(string context, string title, string message, string linkText, string linkData, Icon icon, Duration duration)
        {
            UI.FormaNotificationIcon api_icon = UI.FormaNotificationIcon.eInformation;
            switch (icon)
            {
                case Icon.Success: api_icon = UI.FormaNotificationIcon.eSuccess; break;
                case Icon.Warning: api_icon = UI.FormaNotificationIcon.eWarning; break;
                case Icon.Error: api_icon = UI.FormaNotificationIcon.eError; break;
                default: break;
            }

            UI.FormaNotificationDuration api_duration = UI.FormaNotificationDuration.eShort;
            switch (duration)
            {
                case Duration.Long: api_duration = UI.FormaNotificationDuration.eLong; break;
                case Duration.AlwaysOn: api_duration = UI.FormaNotificationDuration.eAlwaysOn; break;
                case Duration.Short: api_duration = UI.FormaNotificationDuration.eShort; break;
                default: break;
            }

            UI.FormaNotificationManager.PostNotification(context, title, message, linkText, linkData, api_icon, api_duration);
        }


        /// <summary>
        /// Keyed by the auth context string built in Connect. Each value pairs one socket client
        /// with the set of documents sharing that context. The inner dictionary is used as a set
        /// and its values are always null.
        /// </summary>
        static ConcurrentDictionary<string, (ReconnectingWebSocketClient, ConcurrentDictionary<Document, object>)> loadedScenarios = new ConcurrentDictionary<string, (ReconnectingWebSocketClient, ConcurrentDictionary<Document, object>)>();

        /// <summary>
        /// Reverse lookup from a document to its auth context, so closing a document can find the
        /// set it must leave.
        /// </summary>
        static ConcurrentDictionary<Document, string> documentToContextId = new ConcurrentDictionary<Document, string>();

        /// <summary>
        /// Registered once in Init to receive clicks on notification links; the identity methods
        /// return fixed values.
        /// </summary>
        class Callback: UI.IFormaNotificationManagerCallback
        {
            public string GetDescription() { return "Autodesk Forma's Notification Callback. Used to display and react for Revit notifications."; }
            public string GetName() { return "Autodesk Forma's Notification Callback"; }
            public Guid GetServerId() { return Guid.Empty; }
            public ExternalServiceId GetServiceId() { return null; }
            public string GetVendorId() { return "ADSK"; }

            /// <summary>
            /// Ignores contexts with no loaded scenario. Only the first document whose application
            /// provides the micro-app collector decides the outcome: if the link belongs to a micro
            /// app, that app is shown and the method returns. Otherwise an absolute http or https
            /// URL is opened, any other data is ignored, and all exceptions are only logged.
            /// </summary>
            public void NotificationLinkClicked(string context, string notificationData)
            {
                try
                {
                    if (!loadedScenarios.TryGetValue(context, out (ReconnectingWebSocketClient clientWebSocket, ConcurrentDictionary<Document, object> documents) clientWebSocketAndData))
                        return;

                    //If the link belongs to a micro app, show it
                    foreach (Document document in clientWebSocketAndData.documents.Keys)
                    {
                        IMicroAppManagementCollector microCollector = document.Application.GetInternalExtendedApiService<IMicroAppManagementCollector>();
                        if (microCollector != null)
                        {
                            if (!microCollector.IsLinkForMicroApp(document, notificationData)) {
                                // Leaves the document loop entirely, so the URL fallback below
                                // gets its turn.
                                break;
                            }
                            //show the Forma SiteAnalysis MicroApp
                            microCollector.ShowMicroApp(document, notificationData);
                            return; //we are done
                        }
                    }

                    // fallback behavior
                    if (Uri.TryCreate(notificationData, UriKind.Absolute, out Uri resultURI) && (resultURI.Scheme == Uri.UriSchemeHttp || resultURI.Scheme == Uri.UriSchemeHttps))
                    {
                        // UseShellExecute lets the shell open the URL with its default handler
                        // instead of treating it as an executable path.
                        Process.Start(new ProcessStartInfo(notificationData) { UseShellExecute = true });
                        return;
                    }
                }
                catch(Exception exc)
                {
                    Application.PostInHouseDbgWarn($"Failed to process the Forma notification data: {exc.Message}");
                }
            }

        }

        /// <summary>
        /// One analysis record from the socket JSON. Property names must match the JSON keys
        /// exactly, because the default serializer options are case-sensitive. The empty-string
        /// defaults apply when a key is absent, so the status checks then fall into the unknown
        /// case.
        /// </summary>
        class FormaNotificationMessageV0Item
        {
            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
            public string authContext { get; set; } = string.Empty;

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
            public string analysisType { get; set; } = string.Empty;

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
            public string analysisId { get; set; } = string.Empty;

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
            public string status { get; set; } = string.Empty;

            public long createdAt { get; set; }
            public long updatedAt { get; set; }
        }

        /// <summary>
        /// Payload shape of one socket message. Only newItem is read when a notification is built.
        /// </summary>
        class FormaNotificationMessageV0
        {
            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
            public FormaNotificationMessageV0Item newItem { get; set; } = new FormaNotificationMessageV0Item();

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
            public FormaNotificationMessageV0Item oldItem { get; set; } = new FormaNotificationMessageV0Item();
        }

        /// <summary>
        /// Does nothing unless the debug flag is set, and Destroy checks the same flag. Without the
        /// flag, no callback, event handler or socket is ever created.
        /// </summary>
        static public void Init(UIApplication application)
        {
            if (!Application.IsDebugModeSet("EnableFormaWindAnalysisNotifications")) {
                return;
            }
            UI.FormaNotificationManager.GetInstance().RegisterExtCallback(new Callback());

#region APPLICATION_SETUP
            // Created and opened documents both go through Connect, which skips documents that
            // have no active scenario.
            application.Application.DocumentCreated += (sender, e) => { Connect(application, e.Document); };
            application.Application.DocumentOpened += (sender, e) => { Connect(application, e.Document); };
            // Removes the closing document from both maps. The client stays in loadedScenarios
            // even when its document set becomes empty.
            application.Application.DocumentClosing += (sender, e) => {
                if ( !documentToContextId.TryRemove(e.Document, out string authContext))
                    return;

                //cleanup the associated dictionary
                if (!loadedScenarios.TryGetValue(authContext, out var clientWebSocketAndData))
                    return;

                clientWebSocketAndData.Item2.TryRemove(e.Document, out _);
            };

            IFormaConnectedUIProvider iFormaConnectedUIProvider = application.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            if(iFormaConnectedUIProvider != null)
            {
                // Scenario changes re-run Connect for the active document. The call is placed in
                // the API context because Connect reads documents and Revit services.
                iFormaConnectedUIProvider.RegisterActiveScenarioChangedCallback( (string revitProjectURN, ScenarioBasicInfo scenarioInfo) => {

                    ApiContextAccessor.ExecuteInApiContext((UI.UIApplication UIApp) => {
                        Connect(UIApp, UIApp?.ActiveUIDocument?.Document);
                    });
                });
            }
#endregion
        }

        /// <summary>
        /// Clears the document map and starts a disconnect for each client whose socket is open.
        /// Clients that are closed or still connecting are left as they are.
        /// </summary>
        static public void Destroy()
        {
            if (!Application.IsDebugModeSet("EnableFormaWindAnalysisNotifications")) {
                return;
            }

            documentToContextId.Clear();

            foreach (var clientWebSocketAndData in loadedScenarios)
            {
                if ((clientWebSocketAndData.Value.Item1 != null)
                    &&
                    (clientWebSocketAndData.Value.Item1.State == WebSocketState.Open)
                )
                {
                    ReconnectingWebSocketClient clientCopy = clientWebSocketAndData.Value.Item1;
                    // The disconnect runs on the thread pool and is not awaited, so Destroy
                    // returns before the sockets finish closing.
                    Task.Run(clientCopy.DisconnectAsync);
                }
            }
        }

        /// <summary>
        /// Subscribes the message handler before connecting, so no message arrives without a
        /// handler. If connecting throws, the context and its document mappings are removed, so a
        /// later Connect builds a fresh client.
        /// </summary>
        static async Task StartClient(ReconnectingWebSocketClient clientWebSocket, string authContext)
        {
            try
            {
                clientWebSocket.MessageReceived += async (sender, message) =>
                {
                    // A payload that is not valid JSON is logged and dropped here, so it never
                    // escapes this async void handler.
                    FormaNotificationMessageV0 notification_message = null;
                    try
                    {
                        notification_message = JsonSerializer.Deserialize<FormaNotificationMessageV0>(message);
                    }
                    catch (JsonException exc)
                    {
                        Application.PostInHouseDbgWarn($"Failed to read Forma notification message: {exc.Message}");
                        return;
                    }
                    if (notification_message != null)
                    {
                        //The response might not be in ApiContext - it must be placed in ApiContext
                        await ApiContextAccessor.ExecuteInApiContext((UI.UIApplication UIApp) => {
                            try
                            {
                                string notificationTitle = Resource.String_WindNotification_Title + "\n";
                                string notificationText = Resource.String_WindNotification_Fail;
                                Icon notificationIcon = Icon.Error;

                                FormaNotificationMessageV0Item newItem = notification_message.newItem;

                                // Status mapping: IN_PROGRESS gives the started text with an
                                // Information icon. FAILED or STOPPED gives the fail text with an
                                // Error icon. SUCCEEDED gives the success text with a Success
                                // icon. Any other value, including the empty default, gives the
                                // unknown text with a Warning icon. The start values set just
                                // above are always overwritten.
                                bool isSucceeded = (newItem.status == "SUCCEEDED");
                                bool isInProgress = (newItem.status == "IN_PROGRESS");
                                bool isFailed = ((newItem.status == "FAILED") || (newItem.status == "STOPPED"));

                                notificationText = (isInProgress ? Resource.String_WindNotification_Started :
                                    (isFailed ? Resource.String_WindNotification_Fail :
                                    (isSucceeded ? Resource.String_WindNotification_Success : Resource.String_WindNotification_Unknown)));

                                notificationIcon = isInProgress ? Icon.Information :
                                    (isFailed ? Icon.Error :
                                    (isSucceeded ? Icon.Success : Icon.Warning));

                                string featureName = "";
                                string actionName = "";
                                if(isSucceeded)
                                {
                                    featureName = "forma-wind-cfd-result/r1";
                                    // Builds the link data from the escaped ids, e.g. authContext
                                    // "a b" and analysisId "x/1" give
                                    // "/forma-wind-cfd-result/r1/a%20b/x%2F1". A null id makes
                                    // EscapeDataString throw, which the catch below logs.
                                    featureName = $"/{featureName}/{Uri.EscapeDataString(newItem.authContext)}/{Uri.EscapeDataString(newItem.analysisId)}";
                                    actionName = "Open results";
                                }
                                else
                                {
                                    featureName = "site-analysis-panel";
                                    actionName = "Open analysis panel";
                                }

                                // Posted under the socket's own context rather than
                                // newItem.authContext, so a link click maps back to this
                                // loadedScenarios entry. AlwaysOn keeps the notification visible.
                                PostNotification(authContext, notificationTitle, notificationText, actionName, featureName, notificationIcon, Duration.AlwaysOn);

                            }
                            catch (Exception exc)
                            {
                                Application.PostInHouseDbgWarn($"Failed to post Form notification: {exc.Message}");
                            }
                        });
                    }
                };

                await clientWebSocket.ConnectAsync();
            }
            catch (Exception exc)
            {
                RemoveOneConnection(authContext);

                Application.PostInHouseDbgWarn($"Failed to connect to Forma Notification Socket: {exc.Message}");
            }
        }

        /// <summary>
        /// Drops the context entry and the reverse mapping of every document in its set. An unknown
        /// context is a no-op.
        /// </summary>
        static void RemoveOneConnection(string authContext)
        {
            //Cleanup
            if (!loadedScenarios.TryRemove(authContext, out var clientWebSocketAndData)) {
                return;
            }

            if(clientWebSocketAndData.Item2 == null || clientWebSocketAndData.Item2.Keys == null) {
                return;
            }

            foreach (Document document in clientWebSocketAndData.Item2.Keys)
                documentToContextId.TryRemove(document, out _);
        }

        /// <summary>
        /// Returns silently if the document is null or invalid, the Forma service is missing, there
        /// is no active scenario, or the scenario URN is empty.
        /// </summary>
        static void Connect(UIApplication application, Document document)
        {
            if (document == null || !document.IsValidObject) {
                return;
            }

            IFormaConnectedUIProvider formaConnectedUIProvider = application.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            if (formaConnectedUIProvider == null) {
                return;
            }

            ScenarioBasicInfo scenarioBasicInfo = formaConnectedUIProvider.GetActiveScenario(document);
            if (scenarioBasicInfo == null) {
                return;
            }

            if (string.IsNullOrEmpty(scenarioBasicInfo.ScenarioFileUrn)) {
                return;
            }

            string formaProjectId = scenarioBasicInfo.ProjectId;
            string formaModelUrn = scenarioBasicInfo.ScenarioFileUrn;

            // The context joins the escaped project id and URN, e.g. "p 1" and "u:1" give
            // "doc_p%201_u%3A1". Documents on the same scenario therefore share a context.
            string authContext = $"doc_{Uri.EscapeDataString(formaProjectId)}_{Uri.EscapeDataString(formaModelUrn)}";
            string backendConnection = $"app.autodeskforma.com/api/analysis-catalog-ws";
            // The context is already escaped, so it goes into the query string as it is.
            string uriToConnect = $"wss://{backendConnection}?authcontext={authContext}";

            // The first document of a context creates and starts the client; later documents only
            // join the existing set.
            if (!loadedScenarios.TryGetValue(authContext, out var clientWebSocketAndData))
            {
                var documents = new ConcurrentDictionary<Autodesk.Revit.DB.Document, object>();
                documents.TryAdd(document, null);

                loadedScenarios.TryAdd(authContext, (new ReconnectingWebSocketClient(uriToConnect), documents));

                // Reads the entry back after TryAdd. If another thread added it first, the client
                // actually stored is the one that gets started.
                if (!loadedScenarios.TryGetValue(authContext, out clientWebSocketAndData)) {
                    return;
                }

                documentToContextId.TryAdd(document, authContext);

                // Started on the thread pool without awaiting, so the Revit event that called
                // Connect returns at once.
                Task.Run(async () =>
                {
                    await StartClient(clientWebSocketAndData.Item1, authContext);
                });
            }
            else
            {
                clientWebSocketAndData.Item2.TryAdd(document, null);
                documentToContextId.TryAdd(document, authContext);
            }
        }
    }
}
