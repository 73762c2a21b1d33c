/*
 * Main is a Revit external application. On startup it binds a debug command that dumps MCP tools
 * and sets up shared tool services. Unless the assistant is disabled, it also registers a dockable
 * assistant pane, starts a custom transport server and adds that server to the server registry.
 * Theme, frame-visibility and first-view-activation events go to handlers that refresh the pane
 * theme and send pane-opened, pane-closed and open-duration events through the data collector. The
 * stopwatch field links these handlers: it is started when the pane is shown and consumed when the
 * pane closes or Revit shuts down.
 */
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Autodesk.ADPDesktopSDK;
using Autodesk.ADPSharedComponents;
using Autodesk.Assistant.Application.PrivateMcpServer;
using Autodesk.Assistant.Application.UserInterface;
using Autodesk.Assistant.ServerRegistry;
using Autodesk.MCP.Tools;
using Autodesk.MCP.Tools.Diagnostics;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using UserInterfaceUtility.Framework;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Assistant.Application
{
    public class Main : IExternalApplication
    {
        /// <summary>
        /// Fixed pane id. It is used to register the pane, to filter visibility events, to look the
        /// pane up again, and as the PaneGUID telemetry attribute.
        /// </summary>
        private static readonly DockablePaneId m_paneId = new(new Guid("3E852507-4F81-4234-B0D8-15C61CA8A261"));
        /// <summary>
        /// Static collector used only for pane telemetry. It is separate from
        /// ToolServices.AdpDataCollector, which OnStartup configures on its own.
        /// </summary>
        private static ADPDataCollector s_adpCollector = new();
        /// <summary>
        /// Created with the application but started only in SetupPrivateMcpServer. OnShutdown calls
        /// StopServer even when startup skipped starting it.
        /// </summary>
        private CustomTransportServer m_server = new CustomTransportServer();
        /// <summary>
        /// Stays null when the assistant is disabled, so the null-conditional in OnThemeChanged
        /// then does nothing.
        /// </summary>
        private PaneCreator? m_paneCreator;
        /// <summary>
        /// Non-null means an open pane interval is being timed. GetElapsedTimeAndReset clears it.
        /// </summary>
        private Stopwatch? m_paneOpenStopwatch;
        /// <summary>
        /// Waypoint name sent with every pane telemetry event from this class.
        /// </summary>
        private const string AI_ASSISTANT_WAYPOINT = "Rvt.AIAssistant";

        /// <summary>
        /// The pane is shut down first, so any running open interval is reported before the server
        /// and the API context accessor are torn down.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            ShutdownAssistantPane(application);
            m_server.StopServer();
            ToolServices.ApiContextAccessor?.Destroy();
            return Result.Succeeded;
        }

        private void ShutdownAssistantPane(UIControlledApplication application)
        {
            // A pane that is closed at shutdown has no stopwatch, so no extra PaneClosed event is
            // sent for it.
            if (m_paneOpenStopwatch is not null)
            {
                HandlePaneClosure();
            }

            application.ThemeChanged -= OnThemeChanged;
            application.DockableFrameVisibilityChanged -= OnDockableFrameVisibilityChanged;
            application.ViewActivated -= OnViewActivated_CheckInitialState;
        }

        /// <summary>
        /// Checks if a TCP port is available (not currently in use)
        /// </summary>
        /// <param name="port">The port number to check</param>
        /// <returns>True if the port is available, false if it's in use</returns>
        private static bool IsPortAvailable(int port)
        {
            // Only listening sockets are checked. A port that is merely used by outgoing
            // connections still counts as available.
            try
            {
                var activeTcpListeners = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
                // If any listener, on any local address, uses the port (for example 7384), the
                // method returns false.
                return !activeTcpListeners.Any(endPoint => endPoint.Port == port);
            }
            catch (NetworkInformationException)
            {
                // If we can't determine port availability (due to network issues, 
                // invalid IP address, or transport layer errors), assume port is not available
                return false;
            }
        }

        private void RegisterDumpMcpToolsCommand(UIControlledApplication application)
        {
            // When the command id isn't known, the lookup returns null and the dump command is
            // simply not bound.
            RevitCommandId commandId = RevitCommandId.LookupCommandId("ID_DEBUG_DUMP_MCP_TOOLS");
            if (commandId is null)
                return;

            AddInCommandBinding binding = application.CreateAddInCommandBinding(commandId);
            if (binding is null)
                return;

            binding.Executed += OnDumpMcpToolsExecuted;
            // The command is always reported as executable.
            binding.CanExecute += (_, args) => args.CanExecute = true;
        }

        /// <summary>
        /// Writes the dump next to the current recording journal. With no journal being recorded it
        /// returns without a dialog. Exceptions other than the three caught types propagate.
        /// </summary>
        private void OnDumpMcpToolsExecuted(object sender, Autodesk.Revit.UI.Events.ExecutedEventArgs e)
        {
            try
            {
                UIApplication? uiApp = sender as UIApplication;
                string? recordingJournalFilename = uiApp?.Application?.RecordingJournalFilename;
                if (string.IsNullOrEmpty(recordingJournalFilename))
                    return;

                // The dump folder is the directory part of the journal file path.
                string? folderPath = Path.GetDirectoryName(recordingJournalFilename);
                (int total, string output) = McpToolsDumper.DumpAll(folderPath);

                TaskDialog.Show(
                    "MCP Tools Dump",
                    $"Total MCP Tool Count: {total}\n" +
                    $"More information is available in\n{output}");

                // Records the tool count and output location in the journal, so journal playback
                // shows the dump result.
                uiApp?.Application.WriteJournalComment($"MCP Tools dumped: {total} tools to {output}", true);
            }
            catch (IOException ex)
            {
                // Each failure type posts a debug warning that includes the exception message. No
                // dialog is shown on failure.
                RevitApplication.PostInHouseDbgWarn($"Failed to dump MCP tools (I/O error): {ex.Message}", "Kelvin Team", "2026/01/30");
            }
            catch (UnauthorizedAccessException ex)
            {
                RevitApplication.PostInHouseDbgWarn($"Failed to dump MCP tools (access denied): {ex.Message}", "Kelvin Team", "2026/01/30");
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                RevitApplication.PostInHouseDbgWarn($"Failed to dump MCP tools (reflection error): {ex.Message}", "Kelvin Team", "2026/01/30");
            }
        }

        /// <summary>
        /// async void: the method returns to its caller at the first await, and exceptions thrown
        /// after that cannot be observed by the caller. It hosts an HTTP MCP server on localhost
        /// port 7384 until the web application stops.
        /// </summary>
        private static async void StartExternalServer(UIControlledApplication application)
        {
            // Only one process can bind the port, so a second Revit instance posts a warning and
            // skips starting the server.
            if (!IsPortAvailable(7384))
            {
                RevitApplication.PostInHouseDbgWarn($"port {7384} already in use, MCPHttp* debug modes can only be used with 1 revit.exe open", "Chris Sample", "2026/01/23");
                return;
            }
            var builder = WebApplication.CreateBuilder();

            // With all providers cleared, the hosted server emits no framework logging.
            builder.Logging.ClearProviders();

            builder.WebHost.UseUrls($"http://localhost:{7384}");

            builder.Services
            .AddMcpServer()
            .WithHttpTransport()
            .WithPromptsFromAssembly();

            WebApplication app = builder.Build();

            // MCP requests are served under the /mcp path of that URL.
            app.MapMcp("/mcp");

            await app.RunAsync();
        }

        /// <summary>
        /// The command binding and the tool services are set up before the disabled check, so they
        /// exist even when the assistant is switched off.
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            RegisterDumpMcpToolsCommand(application);
            ToolServices.ApiContextAccessor = new ApiContextAccessor(application.ActiveAddInId);
            ToolServices.AdpDataCollector.SetApplication(application);

            // Initialization is skipped when either the assistant option is off or ADP reports
            // itself disabled.
            bool disable = !Autodesk.Revit.DB.AutodeskAssistantOptions.IsAutodeskAssistantEnabled;

            // If the Autodesk Assistant add-in is disabled, skip initialization
            if (ADPDesktopSDK.ADPDesktopSDKAPI.IsADPDisabled() || disable)
                return Result.Succeeded;

            // The pane and its event handlers are set up before the server is started and
            // registered.
            SetupAssistantPane(application);
            SetupPrivateMcpServer();

            return Result.Succeeded;
        }

        /// <summary>
        /// The transport server is registered under a fixed id and display name, so the registry
        /// can route MCP execute requests from the panel to it.
        /// </summary>
        private void SetupPrivateMcpServer()
        {
            // Start legacy MCP server for Revit transport
            m_server.StartServer();

            // Add the custom transport server to the server registry
            ServerRegistry.ServerRegistry.Instance.AddCustomServer("autodesk-revit-primary-mcp-server", "Autodesk Revit Primary MCP Server", m_server);
        }

        /// <summary>
        /// The pane creator is kept so the theme handler can reach the Pane once Revit has built
        /// it.
        /// </summary>
        private void SetupAssistantPane(UIControlledApplication application)
        {
            m_paneCreator = new PaneCreator();
            application.RegisterDockablePane(m_paneId, Properties.Resources.String_AutodeskAssistant, m_paneCreator);

            // register handler for ADP data  collection
            s_adpCollector.SetApplication(application);

            application.ThemeChanged += OnThemeChanged;
            application.DockableFrameVisibilityChanged += OnDockableFrameVisibilityChanged;
            application.ViewActivated += OnViewActivated_CheckInitialState;
        }

        private void OnThemeChanged(object sender, ThemeChangedEventArgs e)
        {
            // HasBackgroundChanged indicates that the theme selection option has changed
            if (e.ThemeChangedType != ThemeType.HasBackgroundChanged)
                return;

            // AssistantPane is null until Revit asks the creator to build the pane. The
            // null-conditionals make theme changes before that a no-op.
            m_paneCreator?.AssistantPane?.UpdateTheme();
        }

        private void OnDockableFrameVisibilityChanged(object sender, DockableFrameVisibilityChangedEventArgs e)
        {
            // only handle if the event is for our pane
            if (e.PaneId != m_paneId)
                return;

            // The handler needs a UIApplication sender; any other sender is ignored.
            if (sender is not UIApplication uiApp)
                return;

            if (e.DockableFrameShown)
            {
                // A new stopwatch replaces any existing one, so a repeated shown event restarts
                // the timing.
                m_paneOpenStopwatch = Stopwatch.StartNew();
                var attrs = CreateBaseAttributes("PaneOpened");
                s_adpCollector.CollectADPData(AI_ASSISTANT_WAYPOINT, attrs);
            }
            else
            {
                // A hide event without a running stopwatch still sends PaneClosed, but no duration
                // event.
                HandlePaneClosure();
            }
        }

        /// <summary>
        /// Returns 0 when nothing is being timed. Example: after 12.3456 s it stops the stopwatch,
        /// returns 12.3456 and nulls the field, so a second call returns 0.
        /// </summary>
        private double GetElapsedTimeAndReset()
        {
            if (m_paneOpenStopwatch == null || !m_paneOpenStopwatch.IsRunning)
                return 0;

            m_paneOpenStopwatch.Stop();
            double duration = m_paneOpenStopwatch.Elapsed.TotalSeconds;
            m_paneOpenStopwatch = null; // reset it
            return duration;
        }

        private Dictionary<string, string> CreateBaseAttributes(string eventType)
        {
            // Every event carries these four attributes. The timestamp is UTC in the sortable
            // pattern yyyy-MM-ddTHH:mm:ss.
            return new Dictionary<string, string>
            {
                { "Rvt.Attr.EventType", eventType },
                { "Rvt.Attr.PaneGUID", m_paneId.Guid.ToString() },
                { "Rvt.Attr.PaneTitle", Properties.Resources.String_AutodeskAssistant },
                { "Rvt.Attr.Timestamp", DateTime.UtcNow.GetDateTimeFormats('s')[0].ToString() }
            };
        }

        /// <summary>
        /// PaneClosed is always sent. The duration event follows only when a positive time was
        /// measured.
        /// </summary>
        private void HandlePaneClosure()
        {
            double durationInSeconds = GetElapsedTimeAndReset();

            var paneClosedAttrs = CreateBaseAttributes("PaneClosed");
            s_adpCollector.CollectADPData(AI_ASSISTANT_WAYPOINT, paneClosedAttrs);

            if (durationInSeconds > 0)
            {
                var durationAttrs = CreateBaseAttributes("TimeOfPaneBeingOpened");
                // F2 uses the current culture. For example, 12.3456 becomes "12.35", and some
                // locales use a comma as the decimal separator.
                durationAttrs.Add("Rvt.Attr.DurationSeconds", durationInSeconds.ToString("F2"));
                s_adpCollector.CollectADPData(AI_ASSISTANT_WAYPOINT, durationAttrs);
            }
        }

        /// <summary>
        /// Runs once: the handler unsubscribes itself before checking, so a pane already shown at
        /// the first view activation starts being timed without a visibility event.
        /// </summary>
        private void OnViewActivated_CheckInitialState(object sender, ViewActivatedEventArgs e)
        {
            if (sender is UIApplication uiApp)
            {
                // Unsubscribing happens before the try, so the check is not repeated even if the
                // pane lookup throws.
                uiApp.ViewActivated -= OnViewActivated_CheckInitialState;

                try
                {
                    DockablePane pane = uiApp.GetDockablePane(m_paneId);
                    if (pane is not null && pane.IsShown())
                    {
                        m_paneOpenStopwatch = Stopwatch.StartNew();
                    }
                }
                catch (ArgumentException ex)
                {
                    // An ArgumentException from the pane lookup is only written to the journal.
                    // Timing then starts with the next shown event.
                    uiApp.Application.WriteJournalComment($"' [AI Assistant ERROR] Failed to check initial pane state: {ex.Message}", true);
                }
            }
        }
    }

}
