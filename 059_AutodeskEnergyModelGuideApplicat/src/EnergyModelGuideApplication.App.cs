/*
 * Revit external application that hosts the guide's MainPage in a dockable pane. OnStartup stores
 * the static Instance and the UI application, creates the command binding and subscribes to Revit
 * events, but pane registration waits for ApplicationInitialized. Once registration succeeds,
 * _isPaneRegistered lets the document-opened and document-created handlers hide the pane, which
 * they look up lazily through GetCachedPane. Theme-change events are mapped from Revit's UI theme
 * to a Weave theme and applied to the page. OnShutdown removes the command binding and the theme
 * handler and clears Instance.
 */
using Autodesk.Weave.Wpf;
using Autodesk.EnergyModelGuide.Application.Commands;
using Autodesk.EnergyModelGuide.Application.Revit;
using Autodesk.EnergyModelGuide.Application.ViewModels;
using Autodesk.EnergyModelGuide.Application.Views.Pages;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System.Windows;

namespace Autodesk.EnergyModelGuide.Application;

public class EnergyModelGuideApplication : IExternalApplication
{
    /// <summary>
    /// GUID string for the dockable pane; registration and later lookups both build their pane id
    /// from it, so they refer to the same pane.
    /// </summary>
    private const string _ID = "{9E6DBF1E-059A-47DE-A872-794E0E756582}";
    private static readonly Guid _paneGuid = new(_ID);
    private static readonly JournalLogger _logger = new();

    #region public properties
    /// <summary>
    /// Set in OnStartup and reset to null in OnShutdown.
    /// </summary>
    public static EnergyModelGuideApplication Instance { get; private set; }
    /// <summary>
    /// Stays null until EnsureContentInitialized finds a page view model; MainPage creates that
    /// view model only in EnsureInitialized.
    /// </summary>
    public static MainPageViewModel MainPageVM { get; private set; }
    #endregion

    #region private field members
    private UIControlledApplication _uiApp;
    private static MainPage _mainPage;
    private EnergyModelGuideCommandBinding _commandBinding;
    /// <summary>
    /// Set only after RegisterDockablePane returns without throwing; until then both document
    /// handlers return early.
    /// </summary>
    private bool _isPaneRegistered;
    private static DockablePaneId _cachedPaneId;
    /// <summary>
    /// Filled on first successful lookup in GetCachedPane and reused afterwards.
    /// </summary>
    private DockablePane _cachedPane;
    #endregion

    public Result OnShutdown(UIControlledApplication application)
    {
        // The binding is removed only if it was created and exposes a non-null id.
        var id = _commandBinding?.CommandId;
        if (id is not null)
            application.RemoveAddInCommandBinding(id);

        application.ThemeChanged -= OnThemeChanged;
        Instance = null;

        return Result.Succeeded;
    }

    public Result OnStartup(UIControlledApplication application)
    {
        Instance = this;
        _uiApp = application;
        JournalLogger.UIApp = application;

        _commandBinding = new EnergyModelGuideCommandBinding(application);

        // Pane registration is deferred until ApplicationInitialized because
        // Revit 2027 silently rejects RegisterDockablePane inside OnStartup.
        application.ControlledApplication.ApplicationInitialized += OnApplicationInitialized;

        // Every document open or creation hides the pane if it is showing.
        application.ControlledApplication.DocumentOpened += OnDocumentOpened;
        application.ControlledApplication.DocumentCreated += OnDocumentCreated;
        application.ThemeChanged += OnThemeChanged;

        return Result.Succeeded;
    }

    private void OnDocumentOpened(object sender, DocumentOpenedEventArgs e)
    {
        if (!_isPaneRegistered)
            return;

        HidePaneIfVisible();
    }

    private void OnDocumentCreated(object sender, DocumentCreatedEventArgs e)
    {
        if (!_isPaneRegistered)
            return;

        HidePaneIfVisible();
    }

    private void HidePaneIfVisible()
    {
        var pane = GetCachedPane();
        // Comparing with true treats a null pane as not shown, so nothing is hidden.
        if (pane?.IsShown() == true)
            pane.Hide();
    }

    private DockablePane GetCachedPane()
    {
        // The lookup runs once, and only after OnStartup has stored the UI application; an id
        // already built by RegisterDockablePane is reused.
        if (_cachedPane is null && _uiApp is not null)
        {
            _cachedPaneId ??= new DockablePaneId(_paneGuid);
            _cachedPane = _uiApp.GetDockablePane(_cachedPaneId);
        }

        return _cachedPane;
    }

    private void OnApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
    {
        if (_uiApp is not null)
        {
            RegisterDockablePane(_uiApp);
            // If registration throws, this line is skipped, so the document handlers stay
            // inactive.
            _isPaneRegistered = true;
        }
    }

    private void OnThemeChanged(object sender, ThemeChangedEventArgs e)
    {
        // Only changes of the UI theme, or of the system mode it may follow, are acted on.
        if (e.ThemeChangedType is not (ThemeType.UITheme or ThemeType.System))
            return;

        _mainPage.ApplyTheme(RevitThemeToWeaveTheme(UIThemeManager.CurrentTheme));
    }

    /// <summary>
    /// Dark and Light map directly and any other Revit theme falls back to Dark.
    /// </summary>
    public Autodesk.Weave.Wpf.Utils.ThemeId RevitThemeToWeaveTheme(UITheme theme)
        => theme switch
        {
            UITheme.Dark => Autodesk.Weave.Wpf.Utils.ThemeId.Dark,
            UITheme.Light => Autodesk.Weave.Wpf.Utils.ThemeId.Light,
            _ => Autodesk.Weave.Wpf.Utils.ThemeId.Dark
        };

    private void RegisterDockablePane(UIControlledApplication app)
    {
        try
        {
            _cachedPaneId = new DockablePaneId(new Guid(_ID));
            // Only the XAML is loaded here; the view model and step pages are built later by
            // EnsureInitialized.
            _mainPage = new MainPage();
            app.RegisterDockablePane(
                _cachedPaneId,
                Properties.Resources.EnergyModelGuide,
                _mainPage
                );
        }
        catch (Exception ex)
        {
            _logger.Exception($"Exception occurred: {ex.Message}\nStack Trace: {ex.StackTrace}");
            // Rethrowing after logging the message and stack trace lets the failure reach the
            // ApplicationInitialized caller.
            throw;
        }
    }

    // Called after the pane has been shown by the user.
    public void EnsureContentInitialized()
    {
        // Signal the page to create content (safe here because the pane is activated)
        _mainPage?.EnsureInitialized();

        // Optionally expose VM
        if (_mainPage?.ViewModel != null)
            MainPageVM = _mainPage.ViewModel;

        // Apply theme now that content exists
        if (_mainPage != null)
            _mainPage.ApplyTheme(RevitThemeToWeaveTheme(UIThemeManager.CurrentTheme));
    }
}
