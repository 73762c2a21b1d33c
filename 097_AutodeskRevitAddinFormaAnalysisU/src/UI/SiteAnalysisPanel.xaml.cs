/*
 * A WPF page that Revit hosts as a dockable pane, where each open project document gets its own
 * set of site analysis controls inside BrowserPanel. RegisterToApp registers the pane at startup,
 * and Revit then calls SetupDockablePane for its initial placement. Init later builds a
 * SiteAnalysisPanelController and hands it delegates that add or remove a connection's controls,
 * refresh layout, toggle the family-document notice and create a SiteAnalysisPerDocConnection per
 * document. Instance calls made before Init do nothing, because every controller call is
 * null-conditional. The static Show, Hide and Visible look up the pane by its id.
 */
using System;
using System.Windows.Controls;
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Properties;
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using Autodesk.Revit.UI;
using static Autodesk.Revit.UI.DockablePanes;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{    
    public partial class SiteAnalysisPanel : Page, IDockablePaneProvider
    {
        /// <summary>
        /// Stays null until Init, so the visibility handler, Init(Document), Show and
        /// ComputePanelStatus silently do nothing before then.
        /// </summary>
        SiteAnalysisPanelController _controller = null;
        /// <summary>
        /// Set by Init and used by ComputePanelStatus to read the active document and to check that
        /// the pane is shown.
        /// </summary>
        UIApplication _uiApp = null;

        public SiteAnalysisPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Revit calls this because RegisterToApp passes this page as the provider: the pane starts
        /// hidden, docked right, at least 260 wide and 431 high.
        /// </summary>
        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            data.VisibleByDefault = false;
            data.InitialState = new DockablePaneState
            {
                DockPosition = DockPosition.Right,
                MinimumWidth = 260,
                MinimumHeight = 431
            };
        }

        /// <summary>
        /// Stored in a field so UnRegisterFromApp can detach the same delegate instance, since a
        /// new lambda would not match.
        /// </summary>
        EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged = null;
        internal void RegisterToApp(UIControlledApplication uiApplication)
        {
            uiApplication.ThemeChanged += InvalidFamilyDocumentUIControl.OnThemeChanged;

            // The pane title joins two resource strings with a single space.
            uiApplication.RegisterDockablePane(BuiltInDockablePanes.FormaAnalysisBrowser, $"{Resource.String_AnalysesAndHistoryPanel_Title} {Resource.String_TechPreview}", this);

            // Reacts only when this pane is shown, not hidden, and tries to show the active
            // document's controls, falling back to the family notice.
            DockableFrameVisibilityChanged = (object sender, DockableFrameVisibilityChangedEventArgs e) => {
                if (e.PaneId != BuiltInDockablePanes.FormaAnalysisBrowser) return;
                if (!e.DockableFrameShown) return;

                // With no open document this yields a null IDocument, and both controller calls
                // return early on null.
                var doc = uiApplication?.getUIApplication()?.ActiveUIDocument?.Document;
                IDocument document = doc is null ? null : new DocumentAdapter(doc);

                // `!= true` also covers a null controller, since the null-conditional call gives
                // null rather than false.
                if (_controller?.Show(document) != true)
                    _controller?.ShowNoControlsInfo(document);
            };
            uiApplication.DockableFrameVisibilityChanged += DockableFrameVisibilityChanged;
        }
        internal void UnRegisterFromApp(UIControlledApplication uiApplication)
        {
            uiApplication.DockableFrameVisibilityChanged -= DockableFrameVisibilityChanged;
        }

        internal void Init(UIApplication uiApplication, IUIApplication iUIApp, IApiContextAccessor apiContextAccessor)
        {
            _uiApp = uiApplication;

            // The native accessor exists only when the given accessor is a
            // RevitApiContextAccessor; otherwise null is passed on.
            var nativeApiContextAccessor = (apiContextAccessor as RevitApiContextAccessor)?.NativeApiContextAccessor;
            
            // Delegates are passed in constructor order: init controls, remove controls, update
            // layout, family notice, connection factory.
            _controller = new SiteAnalysisPanelController(
                // InitControls
                conn => conn.InitControls(BrowserPanel),
                // RemoveControls
                conn => conn.RemoveControls(BrowserPanel),
                // UpdateLayout
                () =>
                {
                    // Invalidates and lays out BrowserPanel, then the page itself, so controls
                    // that were just shown render.
                    BrowserPanel.InvalidateVisual();
                    BrowserPanel.UpdateLayout();
                    UpdateLayout();
                },
                // SetFamilyDocInfoVisible
                visible => { InvalidFamilyDocumentUIControl.Visibility = visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden; },
                // ConnectionFactory
                idoc => new SiteAnalysisPerDocConnection(idoc, iUIApp, apiContextAccessor)
            );

            // Stores the Revit context in the controller and subscribes it to application events.
            _controller.RegisterAppEvents(uiApplication, iUIApp, apiContextAccessor, nativeApiContextAccessor);
        }
        /// <summary>
        /// Creates the connection for this document if it has none yet; a null document is ignored.
        /// </summary>
        internal void Init(Autodesk.Revit.DB.Document document)
        {
            if (document is null) return;
            _controller?.InitDocument(new DocumentAdapter(document));
        }

        /// <summary>
        /// False for a null document or before Init, and otherwise whatever the controller's Show
        /// reports.
        /// </summary>
        internal bool Show(Autodesk.Revit.DB.Document document)
        {
            if (document is null) return false;
            return _controller?.Show(new DocumentAdapter(document)) ?? false;
        }

        internal void ComputePanelStatus()
        {
            // Status is computed only while the pane is shown.
            if (_controller is null || _uiApp is null) return;
            if (!Visible(_uiApp)) return;
            _controller.ComputePanelStatus(GetActiveIDocument());
        }

        IDocument GetActiveIDocument()
        {
            Autodesk.Revit.DB.Document doc = null;
            try
            {
                // Reading the active document can throw Revit's ArgumentException, which is
                // treated as no active document.
                doc = _uiApp.ActiveUIDocument?.Document;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException) { }

            // A document that is no longer a valid object is also reported as null.
            return doc?.IsValidObject != true ? null : new DocumentAdapter(doc);
        }

        /// <summary>
        /// Does nothing if no pane is returned for the id.
        /// </summary>
        internal static void Show(UIApplication uiApplication)
        {
            var pane = uiApplication.GetDockablePane(BuiltInDockablePanes.FormaAnalysisBrowser);
            pane?.Show();
        }

        internal static void Hide(UIApplication uiApplication)
        {
            var pane = uiApplication.GetDockablePane(BuiltInDockablePanes.FormaAnalysisBrowser);
            pane?.Hide();
        }

        /// <summary>
        /// PaneExists is checked before GetDockablePane, so a pane that is not registered reads as
        /// not visible, and so does a null application.
        /// </summary>
        internal static bool Visible(UIApplication uiApplication) =>
            uiApplication is not null
            && DockablePane.PaneExists(BuiltInDockablePanes.FormaAnalysisBrowser)
            && uiApplication.GetDockablePane(BuiltInDockablePanes.FormaAnalysisBrowser).IsShown();
    }
}
