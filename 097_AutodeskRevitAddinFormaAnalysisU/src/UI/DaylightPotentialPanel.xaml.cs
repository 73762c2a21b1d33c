/*
 * Hosts a daylight potential browser page as a Revit dockable pane that is hidden by default and
 * docked on the left. RegisterToApp registers the pane and three subscriptions: theme changes,
 * user logout (which hides the pane) and frame visibility changes. When this pane is shown, the
 * visibility handler closes the wind ML and microclimate panels and passes show or hide to the
 * controller. Init builds the DaylightPotentialPanelController with callbacks that manage
 * BrowserPanel controls, toggle the invalid family indicator and create a per-document connection.
 * The per-document methods wrap a Revit Document in a DocumentAdapter before delegating, and the
 * static Show, Hide and Visible act on the pane through its fixed id.
 */
using System;
using System.Windows.Controls;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using Autodesk.Revit.Addin.FormaAnalysisUI.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.FCC.Abstractions;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{
    /// <summary>
    /// Interaction logic for DaylightPotentialPanel.xaml
    /// </summary>
    public partial class DaylightPotentialPanel : Page, IDockablePaneProvider
    {
        /// <summary>
        /// This fixed id is used both to register the pane and to look it up in every show, hide
        /// and visibility check.
        /// </summary>
        internal static readonly DockablePaneId DaylightPotentialPaneId = new DockablePaneId(
            new Guid("5dab0e3b-776f-4c73-a194-3fd06d7c37ce"));

        DaylightPotentialPanelController _controller = null;
        UIApplication _uiApp = null;
        /// <summary>
        /// The handlers are kept in fields so UnRegisterFromApp can remove the same delegate
        /// instances that RegisterToApp added.
        /// </summary>
        EventHandler UserLoggedOut = null;
        EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged = null;

        public DaylightPotentialPanel()
        {
            InitializeComponent();
        }

        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            // The pane starts hidden and is only shown through Show or the user.
            data.VisibleByDefault = false;

            data.InitialState = new DockablePaneState()
            {
                DockPosition = DockPosition.Left
            };

            data.InitialState.MinimumWidth = 260; //from xaml
            data.InitialState.MinimumHeight = 431; 
        }

        internal void RegisterToApp(UIControlledApplication uiApplication)
        {
            uiApplication.ThemeChanged += this.InvalidFamilyDocumentUIControl.OnThemeChanged;

            // Any failure while hiding the pane on logout is swallowed, so the logout notification
            // never throws from here.
            UserLoggedOut += (sender, e) =>
            {
                try {
                    DockablePane pane = uiApplication.GetDockablePane(DaylightPotentialPaneId);
                    if (pane != null && pane.IsValidObject && pane.IsShown()) {
                        pane.Hide();
                    }
                }
                catch {
                    // ignore
                }
            };

            UserObserver.Instance.UserLoggedOut += UserLoggedOut;

            uiApplication.RegisterDockablePane(DaylightPotentialPaneId, 
                Resource.String_DaylightPotentialPanel_Title + " " + Resource.String_TechPreview, this);

            DockableFrameVisibilityChanged += (sender, e) =>
            {
                // This event fires for every dockable pane, so events for other panes are ignored.
                if (e.PaneId != DaylightPotentialPaneId)
                {
                    return;
                }

                //tricky, this event occur earlier than PanelShow event from UIApplication,
                //not really useful.
                if (e.DockableFrameShown)
                {
                    // Showing this pane closes the other two Forma panels, so only one of them is
                    // open at a time.
                    Application.Instance?.FormaWindAnalysisMLPanel?.Close(Application.UIApp);
                    Application.Instance?.FormaMicroclimatePanel?.Close(Application.UIApp);
                    _controller?.HandleDockableFrameShow(uiApplication?.getUIApplication()?.ActiveUIDocument?.Document);
                }
                else
                {
                    _controller?.HandleDockableFrameHide();
                }
            };

            uiApplication.DockableFrameVisibilityChanged += DockableFrameVisibilityChanged;
        }

        internal void UnRegisterFromApp(UIControlledApplication uiApplication)
        {
            // The null checks cover the case where RegisterToApp never ran, leaving nothing to
            // remove.
            if (DockableFrameVisibilityChanged != null)
            {
                uiApplication.DockableFrameVisibilityChanged -= DockableFrameVisibilityChanged;
            }

            if (UserLoggedOut != null)
            {
                UserObserver.Instance.UserLoggedOut -= UserLoggedOut;
            }
        }

        internal void Init(UIApplication uiApplication, IUIApplication iUIApp, IApiContextAccessor apiContextAccessor, AddInId addInId)
        {
            _uiApp = uiApplication;
            // The controller owns per-document logic. This page supplies only UI actions on
            // BrowserPanel and InvalidFamilyDocumentUIControl, plus a factory for
            // DaylightPotentialPerDocConnection objects.
            _controller = new DaylightPotentialPanelController(
                conn =>
                {
                    conn.InitControls(BrowserPanel);
                },
                conn =>
                {
                    conn.HideControls(BrowserPanel);
                },
                conn =>
                {
                    conn.RemoveControls(BrowserPanel);
                },
                visible => { InvalidFamilyDocumentUIControl.Visibility = visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden; },
                idoc => new DaylightPotentialPerDocConnection(idoc, iUIApp, apiContextAccessor, addInId));

            // Event registration happens after the controller is built, so the controller exists
            // before any events reach it.
            _controller.RegisterAppEvents(uiApplication,
                iUIApp,
                apiContextAccessor,
                addInId);
        }

        internal bool Init(Document document)
        {
            if (document == null)
            {
                return false;
            }

            // Returns false for a null document or when Init(UIApplication, ...) has not yet
            // created the controller.
            return _controller?.InitDocument(new DocumentAdapter(document)) ?? false;
        }

        internal bool Show(Document document)
        {
            if (document == null)
            {
                return false;
            }

            return _controller?.Show(new DocumentAdapter(document)) ?? false;
        }

        internal void RemoveConnection(Document document)
        {
            if (document == null)
            {
                return;
            }

            _controller?.RemoveConnection(new DocumentAdapter(document));
        }

        /// <summary>
        /// The status is recomputed only when the controller exists and the pane is shown.
        /// GetActiveIDocument may still pass null when no valid document is active.
        /// </summary>
        internal void ComputePanelStatus()
        {
            if (_controller == null || _uiApp == null)
            {
                return;
            }

            if (!Visible(_uiApp))
            {
                return;
            }

            _controller.ComputePanelStatus(GetActiveIDocument());
        }

        private IDocument GetActiveIDocument()
        {
            Document document = null;
            try {
                document = _uiApp.ActiveUIDocument?.Document;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException) {
                // revit internal error when there is no active doc
            }

            // This comparison covers both a null document and a document that is no longer valid.
            if (document?.IsValidObject != true)
            {
                return null;
            }

            return new DocumentAdapter(document);
        }


        //flag for allow the app to work on opening document
        internal static bool WorkWithoutScenario
        {
            // Reads and writes the controller's static flag, so its value is shared by all panel
            // instances.
            get => DaylightPotentialPanelController.WorkWithoutScenario;
            set => DaylightPotentialPanelController.WorkWithoutScenario = value;
        }

        internal void Close(UIApplication uiApplication)
        {
            if (!Visible(uiApplication))
            {
                return;
            }

            // The controller handles the hide before the pane is hidden, so the controller's state
            // is updated even if no visibility event follows.
            _controller?.HandleDockableFrameHide();

            DockablePane pane = uiApplication.GetDockablePane(DaylightPotentialPaneId);
            pane?.Hide();
        }

        internal static void Show(UIApplication uiApplication)
        {
            DockablePane pane = uiApplication.GetDockablePane(DaylightPotentialPaneId);
            // Unlike Hide, this does not check visibility first.
            pane?.Show();
        }

        internal static void Hide(UIApplication uiApplication)
        {
            if (!Visible(uiApplication))
            {
                return;
            }

            DockablePane pane = uiApplication.GetDockablePane(DaylightPotentialPaneId);
            pane?.Hide();
        }

        internal static bool Visible(UIApplication uiApplication)
        {
            if (uiApplication == null)
            {
                return false;
            }

            // The existence check keeps GetDockablePane from being asked for a pane that was never
            // registered.
            if (!DockablePane.PaneExists(DaylightPotentialPaneId))
            {
                return false;
            }

            DockablePane pane = uiApplication.GetDockablePane(DaylightPotentialPaneId);
            return pane.IsShown();
        }
    }
}
