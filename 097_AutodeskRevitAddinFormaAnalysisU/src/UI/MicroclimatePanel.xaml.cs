/*
 * Hosts the Revit dockable pane page for the microclimate browser panel and passes document work
 * to a MicroclimatePanelController. RegisterToApp runs first: it registers the pane and subscribes
 * to logout and pane-visibility events. Init(UIApplication, ...) then builds the controller with
 * callbacks that add, hide or remove controls in BrowserPanel and create a per-document
 * connection. Document entry points wrap the Revit Document in a DocumentAdapter before
 * delegating, and return false or do nothing when the document or controller is null.
 * UnRegisterFromApp detaches the stored handlers, and the static helpers find the pane through its
 * fixed id.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using PW3D = Autodesk.Revit.Addin.FormaAnalysisUI.Properties.Resource;
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using static Autodesk.Revit.Addin.FormaAnalysisUI.Utils;
using Autodesk.FCC.RevitAdapter;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{
    public partial class MicroclimatePanel : Page, IDockablePaneProvider
    {
        /// <summary>
        /// Registration, lookup and the filter in the visibility handler all use this one id, so
        /// they must stay identical.
        /// </summary>
        internal static readonly DockablePaneId MicroclimatePaneId = new DockablePaneId(new Guid("d4a7b3c2-8f5e-4d2a-9b0c-6e3f1a8d4b7c"));

        private MicroclimatePanelController _controller;
        private UIApplication _uiApp;

        public MicroclimatePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handlers are kept in fields so UnRegisterFromApp can remove the same delegate
        /// instances; a newly built lambda would not match and would stay subscribed.
        /// </summary>
        private EventHandler UserLoggedOut;

        private EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged;

        public void SetupDockablePane(Autodesk.Revit.UI.DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            // The pane stays hidden until something calls Show.
            data.VisibleByDefault = false;
            data.InitialState = new DockablePaneState();
            data.InitialState.DockPosition = DockPosition.Right;
            data.InitialState.MinimumWidth = 260;
            data.InitialState.MinimumHeight = 431;
        }

        internal void RegisterToApp(UIControlledApplication uiApplication)
        {
            uiApplication.ThemeChanged += InvalidFamilyDocumentUIControl.OnThemeChanged;

            {
                // On logout the pane is hidden only if it is registered, valid and shown. Any
                // exception is swallowed so pane state cannot break the logout notification.
                UserLoggedOut = (sender, e) =>
                {
                    try
                    {
                        var dockablePane = uiApplication.GetDockablePane(MicroclimatePaneId);
                        if (dockablePane != null && dockablePane.IsValidObject && dockablePane.IsShown())
                            dockablePane.Hide();
                    }
                    catch { }
                };
                UserObserver.Instance.UserLoggedOut += this.UserLoggedOut;
            }

            uiApplication.RegisterDockablePane(
                MicroclimatePaneId,
                PW3D.String_MicroclimatePanel_Title + " " + PW3D.String_TechPreview,
                this);

            // Revit raises this event for every dockable pane, so events for other pane ids are
            // ignored.
            DockableFrameVisibilityChanged = (sender, e) =>
            {
                if (e.PaneId != MicroclimatePaneId)
                    return;

                if (e.DockableFrameShown)
                {
                    // Showing this pane closes the wind and daylight analysis panes. Either pane,
                    // or the application instance, may be absent, hence the null-conditional
                    // calls.
                    Addin.FormaAnalysisUI.Application.Instance?.FormaWindAnalysisMLPanel?.Close(Addin.FormaAnalysisUI.Application.UIApp);
                    Addin.FormaAnalysisUI.Application.Instance?.FormaDaylightPotentialPanel?.Close(Addin.FormaAnalysisUI.Application.UIApp);

                    // The controller gets the active document, or null when there is no UI
                    // application or active document.
                    _controller?.HandleDockableFrameShow(uiApplication?.getUIApplication()?.ActiveUIDocument?.Document);
                }
                else
                {
                    _controller?.HandleDockableFrameHide();
                }
            };
            uiApplication.DockableFrameVisibilityChanged += this.DockableFrameVisibilityChanged;
        }

        internal void UnRegisterFromApp(UIControlledApplication uiApplication)
        {
            if (DockableFrameVisibilityChanged != null)
            {
                uiApplication.DockableFrameVisibilityChanged -= this.DockableFrameVisibilityChanged;
            }
            if (UserLoggedOut != null)
            {
                UserObserver.Instance.UserLoggedOut -= this.UserLoggedOut;
            }
            // The controller is null if Init was never called, so the callback is only
            // unregistered after Init.
            _controller?.UnregisterExtCallback();
        }

        internal void Init(UIApplication uiApplication, IUIApplication iUIApp, IApiContextAccessor apiContextAccessor, AddInId addInId)
        {
            _uiApp = uiApplication;

            // The first three callbacks act on BrowserPanel for a connection. The fourth toggles
            // the invalid-family-document control, using Hidden rather than Collapsed so its
            // layout space is kept. The last builds a connection for each adapted document.
            _controller = new MicroclimatePanelController(
                (conn) => { conn.InitControls(BrowserPanel); },
                (conn) => { conn.HideControls(BrowserPanel); },
                (conn) => { conn.RemoveControls(BrowserPanel); },
                (visible) => { InvalidFamilyDocumentUIControl.Visibility = visible ? Visibility.Visible : Visibility.Hidden; },
                (idoc) => new MicroclimatePerDocConnection(idoc, iUIApp, apiContextAccessor, addInId));

            _controller.RegisterAppEvents(uiApplication, iUIApp, apiContextAccessor, addInId);
        }

        internal bool Init(Document document)
        {
            if (document == null)
                return false;

            // A null controller makes the comparison null == true, which is false, so callers get
            // false rather than an exception.
            return _controller?.InitDocument(new DocumentAdapter(document)) == true;
        }

        internal bool Show(Document document)
        {
            if (document == null)
                return false;

            return _controller?.Show(new DocumentAdapter(document)) == true;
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

            // Status is only computed while the pane is shown.
            if (!Visible(_uiApp))
                return;

            _controller.ComputePanelStatus(GetActiveIDocument());
        }

        private IDocument GetActiveIDocument()
        {
            Document doc = null;
            // Reading the active document can throw Revit's ArgumentException; that case is
            // treated as having no document.
            try { doc = _uiApp.ActiveUIDocument?.Document; } catch (Autodesk.Revit.Exceptions.ArgumentException) { }
            // A null document, or one that is no longer a valid object, both give null.
            if (doc?.IsValidObject != true)
                return null;

            return new DocumentAdapter(doc);
        }

        internal void SetAreaCenter(Document document, XYZ centerInMeters)
        {
            if (document == null)
                return;

            _controller?.SetAreaCenter(new DocumentAdapter(document), centerInMeters);
        }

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
            // If no controller exists yet, XYZ.Zero is returned instead of null.
            return _controller?.RequestTemporaryGraphics(terrainDataProvider, document, pointerLineStart, pointerLineEnd)
                ?? XYZ.Zero;
        }

        /// <summary>
        /// This static property reads and writes the controller's static flag, so the value is
        /// shared by every panel and controller.
        /// </summary>
        internal static bool WorkWithoutScenario
        {
            get => MicroclimatePanelController.WorkWithoutScenario;
            set => MicroclimatePanelController.WorkWithoutScenario = value;
        }

        internal void Close(UIApplication uiApplication)
        {
            // When the pane is not shown, nothing is done, so the controller's hide handling runs
            // only for a visible pane.
            if (!Visible(uiApplication))
                return;

            _controller?.HandleDockableFrameHide();

            var dockablePane = uiApplication.GetDockablePane(MicroclimatePaneId);
            dockablePane?.Hide();
        }

        internal static void Show(UIApplication uiApplication)
        {
            var dockablePane = uiApplication.GetDockablePane(MicroclimatePaneId);
            dockablePane?.Show();
        }

        internal static void Hide(UIApplication uiApplication)
        {
            if (!Visible(uiApplication))
                return;
            var dockablePane = uiApplication.GetDockablePane(MicroclimatePaneId);
            dockablePane?.Hide();
        }

        internal static bool Visible(UIApplication uiApplication)
        {
            if (uiApplication == null)
                return false;

            // Returns false until RegisterToApp has registered the pane, before GetDockablePane is
            // reached.
            if (!DockablePane.PaneExists(MicroclimatePaneId))
                return false;

            var dockablePane = uiApplication.GetDockablePane(MicroclimatePaneId);
            return dockablePane.IsShown();
        }
    }
}
