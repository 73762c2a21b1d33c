/*
 * Connects the add-in to Revit's startup and shutdown. OnStartup creates and registers four
 * analysis panels, subscribes to Revit's initialization and extended-API events and to WPF command
 * requery, and builds five command handlers that share one CommandRegistryAdapter and one
 * FormaAdWebServicesAdapter. The panels get their Init call only later, in
 * OnApplicationInitialized, because UIApp and the adapters passed to Init are built from that
 * event's sender. The static Instance, UIApp and ApiContextAccessor are set during these callbacks
 * and cleared again in OnShutdown. A kill-switch callback can also remove the ribbon panel and
 * hide the analysis panes.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.CommandHandlers;
using Autodesk.Revit.Addin.FormaAnalysisUI.InterfaceProviders;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;
using Autodesk.Revit.Addin.FormaNotificationsManager;
using Autodesk.Revit.UI;
using static Autodesk.Revit.UI.DockablePanes;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.WebUI.MicroAppManagement;
using static Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Utilities;
using Autodesk.Windows;
using UserInterfaceUtility.Framework;
using Panel = System.Windows.Controls.Panel;
using Application = Autodesk.Revit.ApplicationServices.Application;
using DockablePane = Autodesk.Revit.UI.DockablePane;
using RevitExecutionContext = Autodesk.Revit.Addin.FormaAnalysisUI.UI.RevitExecutionContext;
using TaskDialog = Autodesk.Revit.UI.TaskDialog;
using Result = Autodesk.Revit.UI.Result;

namespace Autodesk.Revit.Addin.FormaAnalysisUI;

/// <summary>
/// Implements the Revit add-in interface IExternalApplication
/// </summary>
public class Application : IExternalApplication
{
    /// <summary>
    /// Lock object that makes the Instance property's getter and setter read and write _instance
    /// one at a time.
    /// </summary>
    private static readonly object _instanceLock = new object();
    /// <summary>
    /// Both adapters stay null until OnApplicationInitialized creates them from the initialized
    /// Revit application.
    /// </summary>
    private IUIApplication _iUIApp;
    private IApiContextAccessor _iApiCtxAccessor;
    private static Application _instance;
    /// <summary>
    /// The command handlers are kept in fields so they stay referenced after OnStartup has created
    /// and registered them.
    /// </summary>
    private CommandHandlerBase m_mlWindAnalysisCmdHandler;
    private CommandHandlerBase m_microclimateAnalysisCmdHandler;
    private CommandHandlerBase m_siteAnalysesCmdHandler;
    private CommandHandlerBase m_setupCFDCmdHandler;
    private CommandHandlerBase m_daylightPotentialAnalysisCmdHandler;

    /// <summary>
    /// Gets the Revit UIApplication object associated with this Revit ADdin
    /// </summary>
    internal static Autodesk.Revit.UI.UIApplication UIApp { get; private set; }

    /// <summary>
    /// Gets the singleton instance of the Application class.
    /// </summary>
    internal static Application Instance
    {
        get
        {
            lock (_instanceLock)
            {
                return _instance;
            }
        }
        private set
        {
            lock (_instanceLock)
            {
                _instance = value;
            }
        }
    }

    /// <summary>
    /// Gets a reference to the API context accessor 
    /// </summary>
    internal static ApiContextAccessor ApiContextAccessor { get; private set; }

    /// <summary>
    /// The DockablePaneProvider that has the WebBrowser to display the web content
    /// </summary>
    internal MLFormaWindAnalysisPanel FormaWindAnalysisMLPanel { get; private set; }

    /// <summary>
    /// The DockablePaneProvider that has the WebBrowser to display the web content
    /// </summary>
    internal MicroclimatePanel FormaMicroclimatePanel { get; private set; }

    /// <summary>
    /// The DockablePaneProvider that has the WebBrowser to display the web content
    /// </summary>
    internal DaylightPotentialPanel FormaDaylightPotentialPanel { get; private set; }

    /// <summary>
    /// The SidePanel that has the WebBrowser to display the web content
    /// </summary>
    internal SiteAnalysisPanel FormaSiteAnalysisPanel { get; private set; }

    /// <summary>
    /// Implements the OnShutdown event handler
    /// </summary>
    /// <param name="uiApplication">Handles a Revit UIControlled Application</param>
    /// <returns>Result Status Succeeded</returns>
    public Result OnShutdown(UIControlledApplication uiApplication)
    {
        // Instance is cleared first and the static UIApp and ApiContextAccessor last, with Destroy
        // called before the accessor reference is dropped.
        Instance = null;
        FormaNotificationsManager.FormaNotificationsManager.Destroy();

        // The ?. operators skip any panel property that is still null, for example if OnStartup
        // stopped before creating that panel.
        FormaWindAnalysisMLPanel?.UnRegisterFromApp(uiApplication);
        FormaMicroclimatePanel?.UnRegisterFromApp(uiApplication);
        FormaDaylightPotentialPanel?.UnRegisterFromApp(uiApplication);
        FormaSiteAnalysisPanel?.UnRegisterFromApp(uiApplication);
        UIApp = null;
        ApiContextAccessor?.Destroy();
        ApiContextAccessor = null;

        DirectContext3DViewer.OnShutdown(uiApplication);

        return Result.Succeeded;
    }
    /// <summary>
    /// Implements the OnStartup event handler
    /// </summary>
    /// <param name="uiApplication">Handles a Revit UIControlled Application</param>
    /// <returns>Result Status Succeeded</returns>
    public Result OnStartup(UIControlledApplication uiApplication)
    {
        // Assigned before any other startup step, so Instance is non-null from here until
        // OnShutdown clears it.
        Instance = this;
        FormaAnalysisRibbon.MarkAsVisible();
        // The debug-mode flag is checked before any panel is constructed and switches a static
        // setting on the ML wind panel type.
        if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("EnableFormaWindAnalysisMLWithoutScenario"))
        {
            MLFormaWindAnalysisPanel.WorkWithoutScenario = true;
        }

        // Each panel is constructed and registered here, but Init runs later in
        // OnApplicationInitialized, which relies on these properties being non-null.
        FormaSiteAnalysisPanel = new SiteAnalysisPanel();
        FormaSiteAnalysisPanel.RegisterToApp(uiApplication);
        FormaWindAnalysisMLPanel = new MLFormaWindAnalysisPanel();
        FormaWindAnalysisMLPanel.RegisterToApp(uiApplication);
        FormaMicroclimatePanel = new MicroclimatePanel();
        FormaMicroclimatePanel.RegisterToApp(uiApplication);
        FormaDaylightPotentialPanel = new DaylightPotentialPanel();
        FormaDaylightPotentialPanel.RegisterToApp(uiApplication);

        // ApplicationInitialized later supplies the Application object that UIApp is built from;
        // ExtendedApiToConfigure lets the add-in add its internal services.
        uiApplication.ControlledApplication.ApplicationInitialized += OnApplicationInitialized;
        uiApplication.ControlledApplication.ExtendedApiToConfigure += OnExtendedApiToConfigure;
        CommandManager.RequerySuggested += RequerySuggestedEventHandler;

        // Created during startup because OnApplicationInitialized wraps this accessor and passes
        // its AddInId to three panels.
        ApiContextAccessor = new ApiContextAccessor(uiApplication.ActiveAddInId);

        // One registry adapter and one web-services adapter are shared by all five command
        // handlers created below.
        CommandRegistryAdapter commandRegistryAdapter = new (uiApplication);
        var adwsAdapter = new FormaAdWebServicesAdapter();

        adwsAdapter.AddObserver(UserObserver.Instance);

        // All five handlers are constructed first and then registered one after another.
        m_setupCFDCmdHandler = new SetupCFDCommandHandler(commandRegistryAdapter, adwsAdapter);
        m_siteAnalysesCmdHandler = new SiteAnalysisPanelCommandHandler(commandRegistryAdapter, adwsAdapter);
        m_mlWindAnalysisCmdHandler = new ShowMLWindAnalysisPanelCommandHandler(commandRegistryAdapter, adwsAdapter);
        m_microclimateAnalysisCmdHandler = new ShowMicroclimateAnalysisPanelCommandHandler(commandRegistryAdapter, adwsAdapter);
        m_daylightPotentialAnalysisCmdHandler = new ShowDaylightPotentialAnalysisPanelCommandHandler(commandRegistryAdapter, adwsAdapter);
        m_setupCFDCmdHandler.Register();
        m_siteAnalysesCmdHandler.Register();
        m_mlWindAnalysisCmdHandler.Register();
        m_microclimateAnalysisCmdHandler.Register();
        m_daylightPotentialAnalysisCmdHandler.Register();

        DirectContext3DViewer.OnStartup(uiApplication);
        return Result.Succeeded;
    }

    /// <summary>
    /// Registers three internal extended-API services, each pairing an interface with its
    /// implementing type; the 'as' cast gives null, and so an exception, if the sender is not a
    /// Revit Application.
    /// </summary>
    private void OnExtendedApiToConfigure(object sender, ExtendedApiToConfigureEventArgs e)
    {
        (sender as Autodesk.Revit.ApplicationServices.Application).AddInternalExtendedApiService<
            FCC.FormaAnalysis.IFormaAnalysisScenarioGeometryCollector, FormaAnalysisGLBCollector>();
        (sender as Autodesk.Revit.ApplicationServices.Application).AddInternalExtendedApiService<
            FCC.FormaAnalysis.IRevitRepresentationGLBProvider, RevitRepresentationGLBProvider>();
        (sender as Autodesk.Revit.ApplicationServices.Application).AddInternalExtendedApiService<
            IMicroAppManagementCollector, MicroAppManagementCollector>();
    }

    /// <summary>
    /// Runs whenever WPF raises RequerySuggested and asks each panel to recompute its status;
    /// panels not yet created are skipped by ?..
    /// </summary>
    internal void RequerySuggestedEventHandler(object sender, EventArgs e)
    {
        FormaWindAnalysisMLPanel?.ComputePanelStatus();
        FormaMicroclimatePanel?.ComputePanelStatus();
        FormaSiteAnalysisPanel?.ComputePanelStatus();
        FormaDaylightPotentialPanel?.ComputePanelStatus();
    }

    private void OnApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
    {
        // Any exception raised during initialization is caught here; it is shown in a message box
        // only when the DebugFormaWindAnalysis debug mode is set, and otherwise nothing reports
        // it.
        try
        {
            // If the sender is not a Revit Application, nothing is initialized and UIApp stays
            // null.
            if (sender is Autodesk.Revit.ApplicationServices.Application application)
            {
                UIApp = new Autodesk.Revit.UI.UIApplication(application);
                _iUIApp = new UIApplicationAdapter(UIApp);
                _iApiCtxAccessor = new RevitApiContextAccessor(ApiContextAccessor);
                // The site panel's Init takes no add-in id, while the other three panels also
                // receive ApiContextAccessor.AddInId.
                FormaSiteAnalysisPanel.Init(UIApp, _iUIApp, 
                    _iApiCtxAccessor);
                FormaWindAnalysisMLPanel.Init(UIApp, _iUIApp,
                    _iApiCtxAccessor, ApiContextAccessor.AddInId);
                FormaMicroclimatePanel.Init(UIApp, _iUIApp,
                    _iApiCtxAccessor, ApiContextAccessor.AddInId);
                FormaDaylightPotentialPanel.Init(UIApp, _iUIApp,
                    _iApiCtxAccessor, ApiContextAccessor.AddInId);

                var uiApplication = UIApp;
                FormaNotificationsManager.FormaNotificationsManager.Init(uiApplication);
#pragma warning disable CS0612 // Type or member is obsolete
                // Registers HideFormaAnalysisButtonsIfFCCIsDisabled with the kill-switch handler
                // under the key "FormaAnalysisButtons".
                KillSwitchHideButtonsHandler.Handle(application, "FormaAnalysisButtons", HideFormaAnalysisButtonsIfFCCIsDisabled);
#pragma warning restore CS0612 // Type or member is obsolete


            }
        }
        catch (Exception ex)
        {
            if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("DebugFormaWindAnalysis"))
            {
                MessageBox.Show($"Error: {ex.Message}", "DEBUG FORMA WIND ANALYSIS PANEL");
            }
        }

    }

    /// <summary>
    /// Finds the Analyze tab, removes the panel whose title matches
    /// FormaAnalysisRibbon.FormaAnalysisPanelTitle, and then hides the panes; if the ribbon, the
    /// tab or the panel is missing, it returns early and the panes are left as they are.
    /// </summary>
    private void HideFormaAnalysisButtonsIfFCCIsDisabled()
    {
        try
        {
            var ribbon = ComponentManager.Ribbon;
            if (ribbon == null)
                return;

            var analyzeTab = ribbon.Tabs.FirstOrDefault(t => t.Id == "Analyze");
            if (analyzeTab == null)
                return;

            var formaPanel = analyzeTab.Panels
                .FirstOrDefault(p => p.Source?.Title == FormaAnalysisRibbon.FormaAnalysisPanelTitle);

            // A panel whose Source is null is treated as missing, so Remove is called only on a
            // panel that matched by title.
            if (formaPanel?.Source == null)
                return;
            analyzeTab.Panels.Remove(formaPanel);

            // The panes are hidden only after the ribbon panel has actually been removed.
            HideFormaAnalysisPanelsIfFCCIsDisabled();
        }
        catch (Exception ex)
        {
            // Failures are written to Trace and not rethrown, so the kill-switch callback never
            // throws.
            Trace.WriteLine($"Failed to hide FormaAnalysis buttons: {ex.Message}");
        }
    }

    /// <summary>
    /// Hides any of the four analysis panes that are currently shown; it does nothing before
    /// OnApplicationInitialized has set UIApp.
    /// </summary>
    private void HideFormaAnalysisPanelsIfFCCIsDisabled()
    {
        try
        {
            if (UIApp == null)
                return;

            // Two pane ids come from Revit's built-in dockable panes, and the microclimate and
            // daylight ids come from their panel classes.
            var browserPanelId = DockablePanes.BuiltInDockablePanes.FormaAnalysisBrowser;
            DockablePane browserPane = UIApp.GetDockablePane(browserPanelId);
            // Hide is called only on panes that exist and are currently shown, so a pane the user
            // already closed is left untouched.
            if (browserPane != null && browserPane.IsShown())
            {
                browserPane.Hide();
            }

            var mlPanelId = DockablePanes.BuiltInDockablePanes.FormaWindAnalysisML;
            DockablePane mlPane = UIApp.GetDockablePane(mlPanelId);
            if (mlPane != null && mlPane.IsShown())
            {
                mlPane.Hide();
            }

            var microclimatePanelId = MicroclimatePanel.MicroclimatePaneId;
            var microclimatePane = UIApp.GetDockablePane(microclimatePanelId);
            if (microclimatePane != null && microclimatePane.IsShown())
            {
                microclimatePane.Hide();
            }

            var daylightPanelId = DaylightPotentialPanel.DaylightPotentialPaneId;
            var daylightPane = UIApp.GetDockablePane(daylightPanelId);
            if (daylightPane != null && daylightPane.IsShown())
            {
                daylightPane.Hide();
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Trace.WriteLine($"Failed to hide FormaAnalysis panels: {ex.Message}");
        }
    }
}
