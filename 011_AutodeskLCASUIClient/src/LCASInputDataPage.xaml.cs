/*
 * Hosts the load case and combination web page inside a Revit window. The constructor restores the
 * saved window size and position, or centres the window, through a bindable view model, exposes a
 * HostApp object to the page's script, and loads the local index.html with language and theme in
 * the query string. OnSourceInitialized then removes the minimize and maximize boxes and the icons
 * from the native frame, and dark theme colours are applied as frames load. The public methods
 * push data into the page by running JavaScript that fills hidden inputs and clicks a hidden
 * trigger, passing every inserted text through EscapeJsString.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.WebUI;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.IO;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.LCASUIClient.Interop;
using Autodesk.LCASUIClient.Interop.Helpers;
using Newtonsoft.Json;
using WindowsControl = System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media;

namespace Autodesk.LCASUIClient
{
    public partial class LCASInputDataPage : Window, IDockablePaneProvider
    {
        Command _parentCommand;
        private string _theme = "";
        /// <summary>
        /// Static fields are initialised before instance fields, so _rgb, declared further down,
        /// already holds its three components when this colour is built.
        /// </summary>
        private Autodesk.Revit.DB.Color _dark_theme_background_color = new Autodesk.Revit.DB.Color(_rgb[0], _rgb[1], _rgb[2]);
        private Document _revitDoc;
        public bool _closeCalled = false;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(
            IntPtr hwnd, IntPtr hwndInsertAfter, 
            int x, int y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(
            IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Win32 style, message and SetWindowPos flag values used by the user32 calls in
        /// OnSourceInitialized.
        /// </summary>
        const int GWL_STYLE = -16;
        const int GWL_EXSTYLE = -20;
        const int WS_MAXIMIZEBOX = 0x10000;
        const int WS_MINIMIZEBOX = 0x20000;
        const int WM_SETICON = 0x80;
        const int SWP_NOSIZE = 0x0001;
        const int SWP_NOMOVE = 0x0002;
        const int SWP_NOZORDER = 0x0004;
        const int SWP_FRAMECHANGED = 0x0020;
        const int WS_EX_DLGMODALFRAME = 0x0001;

        public bool CloseCalled
        {
            get { return _closeCalled; }
            set { _closeCalled = value; }
        }

        /// <summary>
        /// Runs once the native window handle exists, the earliest point at which its Win32 styles
        /// can be changed.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            IntPtr hwnd = new WindowInteropHelper(this).Handle;

            // Remove Maximize and Minimize boxes
            int style = GetWindowLong(hwnd, GWL_STYLE);
            // Clears only these two bits and leaves every other style bit as it was.
            style &= ~(WS_MAXIMIZEBOX | WS_MINIMIZEBOX);
            SetWindowLong(hwnd, GWL_STYLE, style);

            // Use the dialog modal frame
            int exStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            // OR-ing keeps the existing extended styles and adds the modal frame bit.
            SetWindowLong(hwnd, GWL_EXSTYLE, exStyle | WS_EX_DLGMODALFRAME);

            // Force frame refresh
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0,
                         SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_FRAMECHANGED);

            // WM_SETICON with a null icon handle removes the small icon (wParam 0) and then the
            // big icon (wParam 1), so the frame shows no icon.
            SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
            SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
        }

        /// <summary>
        /// Binding source for window geometry. Left, Top, Width and Height raise PropertyChanged on
        /// each set, so later assignments such as the centring in the constructor reach any binding
        /// on them. MinHeight and MinWidth are strings and raise no notification, so they must be
        /// set before a binding reads them.
        /// </summary>
        public class WindowViewModel : INotifyPropertyChanged
        {
            private double _height;
            private double _width;
            private string _minHeight;
            private string _minWidth;
            private double _windowLeft;
            private double _windowTop;

            public double WindowLeft
            {
                get { return _windowLeft; }
                set
                {
                    _windowLeft = value;
                    OnPropertyChanged(nameof(WindowLeft));
                }
            }

            public double WindowTop
            {
                get { return _windowTop; }
                set
                {
                    _windowTop = value;
                    OnPropertyChanged(nameof(WindowTop));
                }
            }

            public string MinHeight
            {
                get { return _minHeight; }
                set { _minHeight = value; }
            }

            public string MinWidth
            {
                get { return _minWidth; }
                set { _minWidth = value; }
            }

            public double Height
            {
                get { return _height; }
                set
                {
                    _height = value;
                    OnPropertyChanged(nameof(Height));
                }
            }

            public double Width
            {
                get { return _width; }
                set
                {
                    _width = value;
                    OnPropertyChanged(nameof(Width));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private Dictionary<string, WindowsControl.Control> _dynamicControls = new Dictionary<string, WindowsControl.Control>();

        /// <summary>
        /// Static initialisers run in textual order, so the provider exists before _baseUri is
        /// resolved from it, once for all instances.
        /// </summary>
        private static RevitWebUIConfigurationProvider revitWebUIConfigurationProvider = new RevitWebUIConfigurationProvider();
        private static string _baseUri = revitWebUIConfigurationProvider.GetBaseUri();

        private WindowViewModel _viewModel;
        private UiStateService.LcasWindowProps _windowProps;
        
        public const string LCAS_HELP_ID = "HDialog_StructuralAnalysis_LoadCombinationsDlg";
        /// <summary>
        /// Red, green and blue components for _dark_theme_background_color.
        /// </summary>
        private static readonly byte[] _rgb = new byte[] { 0x49, 0x4F, 0x61 };
        /// <summary>
        /// Key looked up in the dark-site settings by IsLoadCasesAndCombinationsDisabled.
        /// </summary>
        const string LoadCasesAndCombinationsFeatureName = "LoadCasesAndCombinations";
        /// <summary>
        /// Null until the first IsLoadCasesAndCombinationsDisabled call. After that it holds the
        /// inverted feature state for the rest of the process.
        /// </summary>
        private static bool? _disableCloudInDoDEnv = null;
        /// <summary>
        /// Returns true when the dark-site settings report the feature as not enabled. The lookup
        /// runs once, and later calls return the cached value even if the setting changes.
        /// </summary>
        public static bool IsLoadCasesAndCombinationsDisabled()
        {
            if (_disableCloudInDoDEnv != null)
                return _disableCloudInDoDEnv.Value;
            _disableCloudInDoDEnv = !DarkSiteSettings.GetInstance().IsFeatureEnabled(LoadCasesAndCombinationsFeatureName);
            return _disableCloudInDoDEnv.Value;
        }

        /// <summary>
        /// uiStateService must not be null, because getWindowProps is called on it directly. A null
        /// result from that call falls back to the default size from Settings1 and the position
        /// (-1, -1).
        /// </summary>
        public LCASInputDataPage(ControlledApplication app, Document revitDoc, Command parentCommand, UiStateService uiStateService)
        {
            this._parentCommand = parentCommand;
            this._revitDoc = revitDoc;           

            this._windowProps = uiStateService.getWindowProps() ?? new UiStateService.LcasWindowProps
            {
                WindowSize = new UiStateService.LcasWindowSize
                {
                    Width = Settings1.Default.LcasUiDefaultWidth,
                    Height = Settings1.Default.LcasUiDefaultHeight
                },
                WindowPosition = new UiStateService.LcasWindowPosition
                {
                    X = -1,  // Default should center on screen
                    Y = -1
                }
            };

            this._viewModel = new WindowViewModel
            {
                Width = _windowProps.WindowSize.Width,
                Height = _windowProps.WindowSize.Height,
                MinWidth = Settings1.Default.LcasUiMinimalWidth,
                MinHeight = Settings1.Default.LcasUiMinimalHeight,
                WindowLeft = _windowProps.WindowPosition.X,
                WindowTop = _windowProps.WindowPosition.Y
            };

            // Either coordinate at -1 centres the window on both axes of the primary screen. For a
            // 1920 x 1080 screen and an 800 x 600 window, left = (1920 - 800) / 2 = 560 and top =
            // (1080 - 600) / 2 = 240.
            if (_windowProps.WindowPosition.X == -1 || _windowProps.WindowPosition.Y == -1)
            {
                double screenWidth = SystemParameters.PrimaryScreenWidth;
                double screenHeight = SystemParameters.PrimaryScreenHeight;
                _viewModel.WindowLeft = (screenWidth - _viewModel.Width) / 2;
                _viewModel.WindowTop = (screenHeight - _viewModel.Height) / 2;
            }
            else
            {
                _viewModel.WindowLeft = _windowProps.WindowPosition.X;
                _viewModel.WindowTop = _windowProps.WindowPosition.Y;
            }

            // The view model is assigned before InitializeComponent, so bindings in the markup see
            // it as soon as the controls are created.
            this.DataContext = _viewModel;
            InitializeComponent();
            //LoadCasesAndCombinations service at PSE can not be reached in DoD, need to add the FF for local testing purpose.
            var hostApp = new HostApp(_revitDoc, browser, this, uiStateService);
            // The page's script reaches the host object under the name HostApp. The handler is
            // attached before SetUri loads the page.
            browser.RegisterHostObjects += (s, e) => e.RegisterHostObject("HostApp", hostApp);
            _theme = hostApp.getTheme();
            // Cache mode is used when the feature is disabled for this site or the web UI test
            // mode is on.
            bool startInCacheMode = LCASInputDataPage.IsLoadCasesAndCombinationsDisabled() || DebugModeHelper.IsWebUILCASTest();
            // The theme and language from HostApp reach the page through the query string, in the
            // form ?lng=<language>&theme=<theme>.
            bool loaded = RevitWebUIWebBrowserControlHelper.SetUri(browser, "lcasui", "", "index.html", "?lng=" + hostApp.getLanguage() + "&theme=" + _theme, startInCacheMode);
            // Dark styling of the window is applied from this handler after each frame load.
            this.browser.FrameLoaded += this.BrowserView_FrameLoaded;
        }

        /// <summary>
        /// Paints the browser control itself with the dark colour once it reports that it is
        /// initialised. The handler is attached from BrowserView_FrameLoaded. The Revit colour
        /// bytes are widened to int for System.Drawing, with alpha fixed at 255.
        /// </summary>
        private void BrowserView_OnIsBrowserInitializedChanged(object sender, IsBrowerInitializedChangedEventArgs e)
        {
            if (e.IsBrowserInitialized)
            {
                if (_theme.ToLower() == "dark")
                {
                    var bgColor = _dark_theme_background_color;
                    this.browser.BackgroundColor = System.Drawing.Color.FromArgb(255, (int)bgColor.Red, (int)bgColor.Green, (int)bgColor.Blue);
                }
            }
        }
        /// <summary>
        /// Only the dark theme changes anything here. When the window already has a handle, this
        /// hooks browser initialisation and paints the window and the main panel with the same
        /// opaque dark brush.
        /// </summary>
        private void BrowserView_FrameLoaded(object sender, FrameLoadedEventArgs e)
        {
            if (_theme.ToLower() == "dark")
            {
                var wih = new WindowInteropHelper(this);
                // Without a handle, all dark styling is skipped for this frame load.
                if (wih.Handle != nint.Zero)
                {
                    IntPtr hwnd = wih.EnsureHandle();
                    this.browser.IsBrowserInitializedChanged += BrowserView_OnIsBrowserInitializedChanged;

                    var bgColor = _dark_theme_background_color;
                    var myBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, bgColor.Red, bgColor.Green, bgColor.Blue));
                    this.Background = myBrush;
                    this.m_mainPanel.Background = myBrush;
                }
            }
        }

        /// <summary>
        /// Every entry is prefixed with "LCasUI: " so this client's lines can be picked out of the
        /// Revit journal.
        /// </summary>
        public static void WriteJournalComment(ControlledApplication app, string comment)
        {
            app.WriteJournalComment("LCasUI: " + comment, false);
        }

        /// <summary>
        /// Ensures that the user's add-in data folder and its LCasUI subfolder exist, then returns
        /// true with cachePath set to the subfolder. On any exception it writes the path and the
        /// message to the journal, returns false and leaves cachePath null.
        /// </summary>
        private static bool setupFileCacheRoot(ControlledApplication app, out string cachePath)
        {
            cachePath = null;
            String path = app.CurrentUsersAddinsDataFolderPath;

            try
            {
                if (Directory.Exists(path))
                {
                    DirectoryInfo di = new DirectoryInfo(path);
                    // Reading the access control of an existing folder can raise
                    // UnauthorizedAccessException when access is denied, and the first catch turns
                    // that into journal entries.
                    System.Security.AccessControl.DirectorySecurity ds = di.GetAccessControl();
                }
                else
                {
                    Directory.CreateDirectory(path);
                }

                // path is updated before the second check, so a failure from here on logs the
                // LCasUI subfolder path rather than the parent.
                path = Path.Combine(path, "LCasUI");

                if (Directory.Exists(path))
                {
                    DirectoryInfo di = new DirectoryInfo(path);
                    System.Security.AccessControl.DirectorySecurity ds = di.GetAccessControl();
                }
                else
                {
                    Directory.CreateDirectory(path);
                }

            }
            catch (UnauthorizedAccessException uae)
            {
                string msg = uae.Message;
                WriteJournalComment(app, "problem with accessing FileCache root location: " + path);
                WriteJournalComment(app, "exception message: " + msg);
                return false;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                WriteJournalComment(app, "unexpected exception when setting up root cache location: " + path);
                WriteJournalComment(app, "exception message: " + msg);
                return false;
            }

            cachePath = path;
            return true;
        }

        /// <summary>
        /// Makes text usable inside a single-quoted JavaScript literal. Backslashes are doubled
        /// first, so the backslashes added later for quotes and line breaks are not doubled again:
        /// It's becomes It\'s and a\b becomes a\\b. Null stays null and concatenates as an empty
        /// string.
        /// </summary>
        private static string EscapeJsString(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Asks the page to refresh. One flag input chooses between generating combinations and a
        /// plain reload. Then the current Revit data sources are written into hidden inputs, and
        /// the hidden trigger is clicked.
        /// </summary>
        public void ReloadAppSources(bool isGenerateLCs = false)
        {
            if (isGenerateLCs)
            {
                browser.ExecuteJavascript("document.getElementById(\"generateLCs\").value = 'true';");
            }
            else
            {
                browser.ExecuteJavascript("document.getElementById(\"latest\").value = 'true';");
            }
            browser.ExecuteJavascript("document.getElementById(\"updatedDataSources\").value = '" + EscapeJsString(GetNewDataSources())
                + "'; document.getElementById('updateLoadCases').value = 'true'; " +
                "document.getElementById('updateLoadCombinations').value = 'true'; ");
            // The click comes after every input is filled, so the inputs already hold the new
            // values when the trigger fires.
            browser.ExecuteJavascript(" document.getElementById('generateLCHiddenInput').click(); ");
            // The saved-values alert is shown only for a plain reload.
            if (!isGenerateLCs)
            {
                browser.ExecuteJavascript("alert('" + EscapeJsString(Autodesk.LCASUIClient.Resources.Dialogs.ValuesSaved) + "')");
            }
        }
        /// <summary>
        /// Reads the current load cases and combinations from the Revit document and serialises
        /// them as a two-entry JSON array, shaped as
        /// [{"dataSourceKey":"myGridLoadCases","data":...,"regions":[]},{"dataSourceKey":"loadCombinations","data":...,"regions":[]}].
        /// regions is always empty.
        /// </summary>
        public string GetNewDataSources()
        {
            var loadCasesInitializer = new LoadCasesInitializer(_revitDoc);
            var loadCombinationsInitializer = new LoadCombinationsInitializer(_revitDoc);
            var loadCaseData = new { dataSourceKey = "myGridLoadCases", data = loadCasesInitializer.GetLoadCaseData(), regions = new List<string>() };
            var loadCombinationData = new { dataSourceKey = "loadCombinations", data = loadCombinationsInitializer.GetLoadCombinationData(), regions = new List<string>()};
            object[] sendData = new object[] { loadCaseData, loadCombinationData };
            var jsonData = JsonConvert.SerializeObject(sendData);
            return jsonData;
        }

        public void ShowAlert(string message)
        {
            browser.ExecuteJavascript("alert('" + EscapeJsString(message) + "')");
        }

        /// <summary>
        /// An empty message marks generation as finished: the text becomes the ready-to-download
        /// message and the save-in-Revit section is shown. Any other message, null included, is
        /// shown after the progress prefix and leaves that section as it was. The message div is
        /// made visible in both cases, and everything runs in one script call.
        /// </summary>
        public void ChangeProgressMessage(string message)
        {
            string finalJS = "document.getElementById('lcGenerationProgressMessageDiv').style.display = 'block'; ";
            if (message == string.Empty)
            {                
                message = Autodesk.LCASUIClient.Resources.Dialogs.LoadCombinationsReadyToDownload;
                finalJS += " document.getElementById('lcGenerationProgressMessage').innerHTML = '" + 
                    EscapeJsString(Autodesk.LCASUIClient.Resources.Dialogs.ProgressStatus) +" " + EscapeJsString(message) + "';";
                finalJS += " document.getElementById('saveLoadCombinationsInRevitDiv').style.display = 'block'; ";
            }
            else
            {
                finalJS += " document.getElementById('lcGenerationProgressMessage').innerHTML = '" + 
                    EscapeJsString(Autodesk.LCASUIClient.Resources.Dialogs.ProgressStatus) + " " + EscapeJsString(message) + "';";
            }            
            browser.ExecuteJavascript(finalJS);
        }

        /// <summary>
        /// Revit calls this when it registers the pane. This window becomes the pane content,
        /// starts docked on the right with a minimum width of 300, and stays hidden until it is
        /// shown.
        /// </summary>
        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            data.InitialState = new DockablePaneState();
            data.InitialState.DockPosition = Autodesk.Revit.UI.DockPosition.Right;
            data.InitialState.MinimumWidth = 300;
            data.VisibleByDefault = false;
        }
    }
}
