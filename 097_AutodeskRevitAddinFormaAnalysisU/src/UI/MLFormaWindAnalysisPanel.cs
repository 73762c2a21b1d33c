/*
 * Hosts a Revit dockable page for a wind analysis view and passes per-document work to a
 * controller that Init builds. RegisterToApp, given the UIControlledApplication, registers the
 * pane and hooks the theme, logout and pane-visibility events, keeping the latter two handlers so
 * UnRegisterFromApp can detach them. Init(UIApplication, ...) then creates the controller, whose
 * callbacks drive the browser controls in BrowserPanel and the invalid-family-document notice.
 * Document-level methods wrap a Revit Document in DocumentAdapter and forward it to the
 * controller; without a controller or document they do nothing or return false, null or XYZ.Zero.
 * Static helpers show, hide and query the pane by its fixed id.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using static Autodesk.Revit.UI.DockablePanes;
using Autodesk.Revit.UI.Events;
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{
    /// <summary>
    /// Interaction logic for MLFormaWindAnalysisPanel.xaml
    /// </summary>
    public partial class MLFormaWindAnalysisPanel : Page, IDockablePaneProvider
    {
        /// <summary>
        /// Fixed id used to look up this pane, to filter visibility events and to check that the
        /// pane exists.
        /// </summary>
        internal static readonly DockablePaneId MLFormaWindAnalysisPaneId = new DockablePaneId(new Guid("{F3A78FD8-A97F-420F-B8B0-0EAE33852E68}"));
        /// <summary>
        /// Stays null until Init runs, so every forwarding method uses null-conditional calls and
        /// falls back to a default result.
        /// </summary>
        private MLFormaWindAnalysisPanelController _controller;
        private UIApplication _uiApp;

        /// <summary>
        /// Lambda handlers are kept in fields because only the same delegate instance can later be
        /// unsubscribed in UnRegisterFromApp.
        /// </summary>
        private EventHandler UserLoggedOut;
        private EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged;

        public MLFormaWindAnalysisPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Revit reads these settings when the pane is registered: hidden at first, tabbed, and
        /// never narrower than 260 or shorter than 431.
        /// </summary>
        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this; // A page is a FrameworkElement with content embedded in a Frame
            data.VisibleByDefault = false;
            data.InitialState = new DockablePaneState();
            data.InitialState.DockPosition = DockPosition.Tabbed;
            data.InitialState.MinimumWidth = 260;
            data.InitialState.MinimumHeight = 431;
        }
        
        internal void RegisterToApp(UIControlledApplication uiApplication)
        {
            uiApplication.ThemeChanged += this.InvalidFamilyDocumentUIControl.OnThemeChanged;
            // On logout the pane is hidden only if it still exists, is valid and is shown; any
            // exception is swallowed.
            UserLoggedOut = (sender, e) =>
            {
                try
                {
                    var dockablePane = uiApplication.GetDockablePane(MLFormaWindAnalysisPaneId);
                    if (dockablePane != null && dockablePane.IsValidObject && dockablePane.IsShown())
                        dockablePane.Hide();
                }
                catch
                {
                    // It is possible that the worker process throws a wobbly will running this
                    // and it's the easiest path to simply quietly fail this
                }
            };
            UserObserver.Instance.UserLoggedOut += UserLoggedOut;
            uiApplication.RegisterDockablePane(BuiltInDockablePanes.FormaWindAnalysisML,Properties.Resource.String_WindAIEstimatePanel_Title+" "+Properties.Resource.String_TechPreview, this);
            // This handler is raised for every dockable frame, so it ignores ids other than this
            // pane's.
            DockableFrameVisibilityChanged = (sender, e) =>
            {
                if (e.PaneId != MLFormaWindAnalysisPaneId)
                    return;
                if (e.DockableFrameShown)
                {
                    // Showing this pane closes the microclimate and daylight potential panels
                    // first, so only one of these analysis panes is open at a time.
                    Application.Instance?.FormaMicroclimatePanel?.Close(Application.UIApp);
                    Application.Instance?.FormaDaylightPotentialPanel?.Close(Application.UIApp);
                    // The active document is reached through a null-conditional chain, so the
                    // controller receives null when no document is active.
                    _controller?.HandleDockableFrameShow(uiApplication?.getUIApplication()?.ActiveUIDocument?.Document);
                }
                else
                    _controller?.HandleDockableFrameHide();
            };
            uiApplication.DockableFrameVisibilityChanged += DockableFrameVisibilityChanged;
        }

        internal void UnRegisterFromApp(UIControlledApplication uiApplication)
        {
            // The null checks cover the case where RegisterToApp never ran, so there is no handler
            // to remove.
            if (DockableFrameVisibilityChanged != null)
            {
                uiApplication.DockableFrameVisibilityChanged -= DockableFrameVisibilityChanged;
            }
            if (UserLoggedOut != null)
            {
                UserObserver.Instance.UserLoggedOut -= UserLoggedOut;
                
            }
            _controller?.UnregisterExtCallback();
        }
        
        internal void Init(UIApplication uiApplication, IUIApplication iUIApp, IApiContextAccessor apiContextAccessor, AddInId addInId)
        {
            _uiApp = uiApplication;
            // Arguments in order: set up, hide and remove the browser controls in BrowserPanel,
            // show or collapse the invalid-family-document notice, and a factory that builds a
            // per-document connection from an IDocument.
            _controller = new MLFormaWindAnalysisPanelController(conn => { conn.InitControls(BrowserPanel); },
                conn => { conn.HideControls(BrowserPanel); },
                conn => {conn.RemoveControls(BrowserPanel);},
                visible => { InvalidFamilyDocumentUIControl.Visibility = visible ? Visibility.Visible : Visibility.Collapsed; },
                idoc=>new MLFormaWindAnalysisPerDocConnection(idoc,iUIApp,apiContextAccessor,addInId));
            // Events are registered only after the controller exists, so its callbacks can use it.
            _controller.RegisterAppEvents(uiApplication, iUIApp, apiContextAccessor, addInId);
        }

        internal bool Init(Document document)
        {
            if(document == null)
                return false;
            // The ?? false makes the result false when Init(UIApplication, ...) has not run yet.
            return _controller?.InitDocument(new DocumentAdapter(document))??false;
        }

        internal bool Show(Document document)
        {
            if(document==null)
                return false;
            return _controller?.Show(new DocumentAdapter(document))??false;
        }

        internal void RemoveConnection(Document document)
        {
            if (document == null)
                return;
            _controller?.RemoveConnection(new DocumentAdapter(document));
        }
        
        internal void ComputePanelStatus()
        {
            if (_controller == null || _uiApp == null)
                return;
            // Status is computed only while the pane is shown, so a hidden panel does no work.
            if (!Visible(_uiApp))
                return;
            _controller.ComputePanelStatus(GetActiveIDocument());
        }


        private IDocument GetActiveIDocument()
        {
            Document curDoc = null;
            try
            {
                curDoc = _uiApp.ActiveUIDocument?.Document;
            }
            catch (Exceptions.ArgumentException)
            {
                // when there are no open revit documents NoOpenDocumentException is being thrown if accessing ActiveUIDocument
            }
            // The != true test covers both a null document and one that is no longer valid, and
            // returns null in either case.
            if (curDoc?.IsValidObject!=true)
                return null;
            return new DocumentAdapter(curDoc);
        }

        internal void SetAreaCenter(Document document,XYZ centerInMeters)
        {
            if (document == null)
                return;
            _controller?.SetAreaCenter(new DocumentAdapter(document),centerInMeters);
        }

        /// <summary>
        /// On failure center is set to null and false is returned, so callers must check the result
        /// before using center.
        /// </summary>
        public bool GetAreaCenter(Document document, out XYZ center)
        {
            if (_controller == null || document == null)
            {
                center = null;
                return false;
            }

            return _controller.GetAreaCenter(new DocumentAdapter(document), out center);
        }

        internal void CleanTemporaryGraphics(Document document)
        {
            _controller?.CleanTemporaryGraphics(document);
        }

        internal XYZ RequestTemporaryGraphics(TerrainDataFromDocumentInCircle terrainDataProvider, Document document, XYZ pointerLineStart, XYZ pointerLineEnd)
        {
            // Returns XYZ.Zero when there is no controller.
            return _controller?.RequestTemporaryGraphics(terrainDataProvider, document, pointerLineStart, pointerLineEnd) ?? XYZ.Zero;
        }

        /// <summary>
        /// Static, so the flag is held by the controller class and shared by every panel instance.
        /// </summary>
        internal static bool WorkWithoutScenario { get => MLFormaWindAnalysisPanelController.WorkWithoutScenario; set=>MLFormaWindAnalysisPanelController.WorkWithoutScenario = value;}

        internal void Close(UIApplication uiApplication)
        {
            if (!Visible(uiApplication))
                return;
            // The controller is told the frame is hiding before the pane itself is hidden, and
            // only when the pane is currently shown.
            _controller?.HandleDockableFrameHide();
            var dockablePane = uiApplication.GetDockablePane(MLFormaWindAnalysisPaneId);
            dockablePane?.Hide();
        }
        
        internal static void Show(UIApplication uiApplication)
        {
            var dockablePane = uiApplication.GetDockablePane(MLFormaWindAnalysisPaneId);
            dockablePane?.Show();
        }

        internal static void Hide(UIApplication uiApplication)
        {
            if (!Visible(uiApplication))
                return;
            var dockablePane = uiApplication.GetDockablePane(MLFormaWindAnalysisPaneId);
            dockablePane?.Hide();
        }

        internal static bool Visible(UIApplication uiApplication)
        {
            if(uiApplication==null)
                return false;
            // Existence is checked first so that GetDockablePane is only asked for a pane that has
            // been registered.
            if (!DockablePane.PaneExists(MLFormaWindAnalysisPaneId))
                return false;
            var dockablePane = uiApplication.GetDockablePane(MLFormaWindAnalysisPaneId);
            return dockablePane.IsShown();
        }
    }
}
