/*
 * Hosts a WPF data panel made of a title bar, a column of category buttons, a results area and a
 * row of command buttons. AddPanel creates each category under the lowest unused integer id,
 * AddDataToPanel fills a category, and SetCurrentCategory swaps in that category's results and
 * commands and then recalculates sizes. The window's bounds are read from the settings store at
 * construction and written back on every move, but only while they lie inside the virtual screen.
 * Mouse enter and leave move native keyboard focus into the window and back, and with AutoHide set
 * a 700 ms timer minimizes the panel once the mouse has left. IssueCommand forwards a command to
 * the manager together with the current category's selected items.
 */
using System;
using Advance.AdvPalette;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;
using Autodesk.AdvanceSteel.ASSettings;
using Microsoft.Win32;
using Advance.AdvSettings;

namespace Advance.AdvDataPanel
{
    /// <summary>
    /// Interaction logic for DataPanelWindow.xaml
    /// </summary>
    public partial class DataPanelWindow : Window, IDisposable
    {
        #region Member variables.

        /// <summary>
        /// Categories keyed by panel id. Ids come from GetNextAvailablePanelId, so keys never
        /// collide, and every lookup uses TryGetValue plus a null check, so an unknown id makes the
        /// caller do nothing.
        /// </summary>
        Dictionary<int, Category>    m_Categories = new Dictionary<int, Category>();
        string                    m_strThemeDataPath = "";
        string                    m_strRegistryPath = "";
        /// <summary>
        /// A value of -1 means no category is selected. Clear resets to it, and the parameterless
        /// SetCurrentCategory acts only in this state.
        /// </summary>
        int                       m_CurrentCategory = -1;
        TitleBar                  m_Title = null;
        IntPtr                    m_hwndParent;
        IntPtr                    m_hWnd;
        /// <summary>
        /// Native window that had focus when the mouse entered. MouseLeave hands focus back to it,
        /// and a zero handle means focus is not restored.
        /// </summary>
        IntPtr                    m_PreviousFocusedHwnd;
        BitmapUtils               m_BitmapsUtils = null;
        /// <summary>
        /// Height just before the last minimize, used by Minimize(false) to restore the panel. If
        /// it is not above MinHeight + 25, a height of 350 is used instead.
        /// </summary>
        double                    m_dBkpHeight = 0;
        AdvDataPanelManager       m_DataPanelManager = null;
        /// <summary>
        /// Created on the first auto-hide mouse leave and reused afterwards; Dispose releases it.
        /// </summary>
        System.Timers.Timer       m_Timer = null;
        #endregion
        // ------------------------------------------------------------------------------------------
        #region Constructor(s)

        public DataPanelWindow(AdvDataPanelManager dataPanelManager, string strThemeDataPath, string strRegistryPath, string strResourcePath, string strResourceDllName)
        {
            InitializeComponent();

            // Theme edits go to the user copy. The default file is copied only when no user copy
            // exists, so an existing user copy is never overwritten. An exception from the copy is
            // not caught here and propagates out of the constructor.
            var strSettingsPath = strThemeDataPath + Path.DirectorySeparatorChar + "UXThemeSettings_User.xml";
            if (!File.Exists(strSettingsPath))
            {
                File.Copy(strThemeDataPath + Path.DirectorySeparatorChar + "UXThemeSettings.xml", strSettingsPath);
            }

            // Initializations.
            m_CurrentCategory = -1;
            m_DataPanelManager = dataPanelManager;
            m_strThemeDataPath = strThemeDataPath;
            m_strRegistryPath = strRegistryPath;
            ResourceDllName = strResourceDllName;
            // SettingsFilePath is built from m_strThemeDataPath, so that field must be assigned
            // first. GeneralSettings must exist before InitializeControls, which reads its colors,
            // image and opacity.
            GeneralSettings = new SettingsData(SettingsFilePath, this);
            GeneralSettings.Deserialize(SettingsFilePath);
            GeneralSettings.HasChanged += GeneralSettings_HasChanged;
            m_BitmapsUtils = new BitmapUtils(strResourcePath, "");
            DuringResize = false;
            // Before the first layout pass WPF reports ActualHeight as 0. The backup therefore
            // starts at 0, and a restore before any minimize falls back to 350.
            m_dBkpHeight = ActualHeight;
            this.IsVisibleChanged += DataPanelWindow_IsVisibleChanged;

            // Initialization of UI.
            InitializeControls();
            // Runs after the controls are built, so saved bounds override the sizes declared in
            // XAML whenever they pass the range checks in SetLocationInfo.
            InitializeLocation();
        }

        private void DataPanelWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            { // MS Windows redrawing bug. Switching dock/float is necessary.
                this.Width += 1;
                this.Width -= 1;
            }
        }

        // Destructor.
        ~DataPanelWindow()
        {
            // Finalizer calls Dispose(false)  
            Dispose(false);
        }

        #endregion

        #region Internal Properties.

        /// <summary>
        /// The Parent CAD window's Window handle.
        /// </summary>
        internal IntPtr HwndParent
        {
            get { return m_hwndParent; }
            set { m_hwndParent = value; }
        }

        /// <summary>
        /// Set to true when resizing of DataPanel Window is taking place.
        /// </summary>
        internal bool DuringResize { get; set; }
        /// <summary>
        /// When true, leaving the window with the mouse starts the minimize timer. IsMinimized is
        /// set only by Minimize.
        /// </summary>
        internal bool AutoHide { get; set; }
        internal bool IsMinimized { get; set; }
        internal BitmapUtils BitmapUtils { get { return m_BitmapsUtils; } }
        /// <summary>
        /// Path of Settings Files that contains theme related data.
        /// </summary>
        internal string SettingsFilePath
        {
            get
            {
                // Same path the constructor creates by copying the default settings file.
                return m_strThemeDataPath + Path.DirectorySeparatorChar + "UXThemeSettings_User.xml";
            }
        }
        internal SettingsData GeneralSettings { get; set; }
        internal string ResourceDllName { get; set; }
        #endregion

        #region Event Handlers.

        private void Window_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The manager returns the active command button through the out parameter, and 0 means
            // no command is running.
            int nActiveCommandButtonId = 0;
            m_DataPanelManager.IsCommandActive(out nActiveCommandButtonId);
            if (!NativeMethods.IsWindowEnabled(HwndParent) || nActiveCommandButtonId != 0)
            {
                // Do not give focus to DataPanel Window if:
                // - Parent Window is disabled ( when there are dockable windows open, and modal dialogs are open also.
                // - A Command button is active.
                m_PreviousFocusedHwnd = new System.IntPtr(0);
                return;
            }

            // Remembered so that Window_MouseLeave can return focus to the window that had it
            // before.
            m_PreviousFocusedHwnd = NativeMethods.GetFocus();
            Focus(); // Prevents Active selection when mouse is out as well as when DataPool Window just became visible again.
        }

        private void Window_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // Focus goes back only if this window still holds it and a handle was recorded. If
                // focus moved somewhere else in the meantime, it is left there.
                if (NativeMethods.GetFocus() == m_hWnd && m_PreviousFocusedHwnd != new System.IntPtr(0))
                {
                    NativeMethods.SetFocus(m_PreviousFocusedHwnd);
                }

                if (AutoHide == true)
                {
                    if (m_Timer == null)
                    {
                        // The interval is 700 ms. Stopping and then starting an existing timer
                        // restarts the countdown, so repeated leaves minimize 700 ms after the
                        // last one.
                        m_Timer = new System.Timers.Timer(700);
                        m_Timer.Elapsed += Timer_Elapsed;
                    }
                    else
                    {
                        m_Timer.Stop();
                    }

                    m_Timer.Start();
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the UI work is marshalled
        /// through Dispatcher.Invoke. The timer is stopped inside to make it fire once despite its
        /// default auto-reset. If the mouse is back over the window, nothing is minimized.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(delegate
                {
                    if (m_Timer != null)
                    {
                        m_Timer.Stop();
                    }

                    if (IsMouseOver == false)
                    {
                        Minimize(true);
                    }
                }
                ));
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        /// <summary>
        /// Installed in Window_Loaded. It leaves handled untouched and returns zero, so every
        /// message still reaches normal WPF processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x0232)  // WM_EXITSIZEMOVE
            {   // Force return to original parent window on next mouse hovering.
                NativeMethods.SetFocus(m_hwndParent);
            }

            return IntPtr.Zero;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs a native handle, which exists only once the window is loaded. m_hWnd
            // is what Window_MouseLeave compares against GetFocus.
            System.Windows.Interop.HwndSource m_Source = HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            m_Source.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
            var windowInteropHelper = new WindowInteropHelper(GetWindow(this));
            m_hWnd = windowInteropHelper.Handle;
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Any size change, whether from the user, Minimize or SetLocationInfo, re-lays out
                // the inner panels.
                RecalculateSizes();
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                // Save its current location.
                SaveLocationInfo((int)Top, (int)(Top + ActualHeight), (int)Left, (int)(Left + ActualWidth));
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        private void GeneralSettings_HasChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateAccordingToGeneralSettings();
                // Sizes are recalculated after the theme is applied because the category column
                // width comes from the same settings.
                RecalculateSizes();
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        #endregion

        #region Internal Methods.

        /// <summary>
        /// Rebuilds the title bar and empties the category and data panels.
        /// </summary>
        private void InitializeControls()
        {
            try
            {
                spTitle.Children.Clear();
                // The title bar must exist before UpdateAccordingToGeneralSettings, which calls
                // into it.
                m_Title = new TitleBar(this);
                spTitle.Children.Add(m_Title);

                spCategory.Children.Clear();
                spData.Children.Clear();

                UpdateAccordingToGeneralSettings();


            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        private void UpdateAccordingToGeneralSettings()
        {
            try
            {
                // Apply the Background of the whole Panel.
                var SolidColorBrushCust = new SolidColorBrush();
                // ConvertFromString throws on an unrecognised color string. The catch then skips
                // the image, the opacity and the title update as well.
                SolidColorBrushCust.Color = (Color)ColorConverter.ConvertFromString(GeneralSettings.BkgColor);
                rcBkgItemsColor.Fill = SolidColorBrushCust;
                var abitmap = BitmapUtils.GetImage(GeneralSettings.Image, ResourceDllName);
                // When no image is found, the previous image fill stays in place.
                if (abitmap != null)
                {
                    rcBkgItemsImage.Fill = new ImageBrush(abitmap);
                }

                // The same opacity is applied to both the color layer and the image layer.
                rcBkgItemsColor.Opacity = GeneralSettings.Opacity;
                rcBkgItemsImage.Opacity = GeneralSettings.Opacity;

                m_Title.UpdateAccordingToGeneralSettings();
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        private void InitializeLocation()
        {
            // A missing value keeps -1. An unparsable value becomes 0, because TryParse writes 0
            // on failure. SetLocationInfo ignores both because it needs values above 0, so the
            // XAML defaults stay.
            int nTop = -1, nBottom = -1, nLeft = -1, nRight = -1;
            object vRetData = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "Left");
            if (vRetData != null)
            {
                int.TryParse(vRetData.ToString(), out nLeft);
            }
            vRetData = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "Top");
            if (vRetData != null)
            {
                int.TryParse(vRetData.ToString(), out nTop );
            }
            vRetData = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "Right");
            if (vRetData != null)
            {
                int.TryParse(vRetData.ToString(), out nRight);
            }
            vRetData = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "Bottom");
            if (vRetData != null)
            {
                int.TryParse(vRetData.ToString(), out nBottom);
            }

            SetLocationInfo(nTop, nBottom, nLeft, nRight);

        }
        /// <summary>
        /// Lays out the inner panels from the window size. Example: Height 400, title 30 high,
        /// commands present gives 400 - 30 - 27 - 25 = 318 for spData. Width 300 with categories
        /// and a category width of 40 gives 300 - 45 - 10 = 245.
        /// </summary>
        private void RecalculateSizes()
        {
            try
            {
                double dCategoriesHeight = 0;
                // When the window is within 30 of MinHeight, as after Minimize(true), heights are
                // left alone and dCategoriesHeight stays 0, so no dummy rows are added.
                if (Height - 30 > MinHeight)
                {
                    ScrollCategories.Height = Height - spTitle.ActualHeight - 5;
                    double dCommandsHeight = 0;
                    if (spCommands.Children.Count > 0)
                    {
                        // Only the first child is inspected: the current category's command
                        // buttons that SetCurrentCategory placed there. Height is reserved only if
                        // that child holds at least one button.
                        if (((StackPanel)spCommands.Children[0]).Children.Count > 0)
                        {
                            dCommandsHeight = 27;   // Reserved for the Command buttons.
                        }
                    }

                    dCategoriesHeight = Height - spTitle.ActualHeight - dCommandsHeight - 25;
                    if (dCategoriesHeight <= 0)
                    {
                        dCategoriesHeight = 0;
                    }

                    spData.Height = dCategoriesHeight;
                }

                // ActualWidth is 0 before the first layout, so widths are skipped until the window
                // has really been measured.
                if (ActualWidth > 1)
                {
                    m_Title.SetWidth(ActualWidth);

                    // The category column takes the configured width plus a 5 margin, but only
                    // when at least one category exists.
                    double dsbCategoriesWidth = (spCategory.Children.Count > 0) ? GeneralSettings.PaletteCategoryWidth + 5 : 0;

                    double dDataWidth = ActualWidth - dsbCategoriesWidth - 10;
                    if (dDataWidth <= 0)
                    {
                        dDataWidth = 0;
                    }

                    spData.Width = dDataWidth;
                }

                if (dCategoriesHeight > 0)
                {
                    Category category = null;
                    if (m_Categories.TryGetValue(m_CurrentCategory, out category) && category != null)
                    {
                        // The current category's results control is given the height that is
                        // available for its rows.
                        category.ResultsCtrl.AddDummyRows(dCategoriesHeight);
                    }
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        /// <summary>
        /// Takes one of three paths. Restore happens when the window is at most MinHeight + 25 high
        /// and bMinimize is false. Minimize happens when bMinimize is true. Minimize(false) on a
        /// taller window does nothing. Nothing happens while DuringResize is set.
        /// </summary>
        internal void Minimize(bool bMinimize)
        {
            try
            {
                if (DuringResize)
                {
                    return;
                }

                // Maximize only if there is enough height to fully display header. Else,
                // set to small height again.
                if (ActualHeight <= MinHeight + 25 && !bMinimize)
                {
                    // Example with MinHeight 40: calling Minimize(true) on an already minimized
                    // window backs up 40, which is at most 65, so the later restore uses 350.
                    if (m_dBkpHeight <= MinHeight + 25)
                    {
                        Height = 350;
                    }
                    else
                    {
                        Height = m_dBkpHeight;
                    }

                    IsMinimized = bMinimize;

                    m_Title.UpdateMinimizeButton();
                    // The resize grip is offered only when the panel is expanded. NoResize below
                    // stops the user from dragging the minimized panel taller.
                    ResizeMode = ResizeMode.CanResizeWithGrip;
                }
                else if (bMinimize)
                {
                    // Minimize Data Panel and restore it to its original height.
                    m_dBkpHeight = ActualHeight;
                    Height = MinHeight;
                    IsMinimized = bMinimize;

                    m_Title.UpdateMinimizeButton();
                    ResizeMode = ResizeMode.NoResize;
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        /// <summary>
        /// Ids restart from 0 after this, because GetNextAvailablePanelId scans from 0. The title
        /// bar text is not reset.
        /// </summary>
        internal void Clear()
        {
            try
            {
                m_CurrentCategory = -1;
                m_Categories.Clear();
                spCategory.Children.Clear();
                spData.Children.Clear();
                spCommands.Children.Clear();
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        /// <summary>
        /// Data added to a known category makes that category current, which also recalculates
        /// sizes. Unknown ids are ignored.
        /// </summary>
        internal void AddDataToPanel(string strDataFullFileName, int nPanelId)
        {
            try
            {
                Category category = null;
                if (m_Categories.TryGetValue(nPanelId, out category) && category != null)
                {
                    category.AddData(strDataFullFileName);
                    SetCurrentCategory(nPanelId);
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        /// <summary>
        /// Same flow as the file-name overload, with the item given as an id and data string.
        /// </summary>
        internal void AddDataToPanel(string strId, string strData, int nPanelId)
        {
            try
            {
                Category category = null;
                if (m_Categories.TryGetValue(nPanelId, out category) && category != null)
                {
                    category.AddData(strId, strData);
                    SetCurrentCategory(nPanelId);
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        /// <summary>
        /// The command is sent with the current category's id and its selected items. If no
        /// category is current, nothing is sent.
        /// </summary>
        internal void IssueCommand(int nCommandId)
        {
            try
            {
                // Do not issue command if Parent Window is disabled.
                if (NativeMethods.IsWindowEnabled(m_hwndParent) == false)
                {
                    return;
                }

                Category category = null;
                if (m_Categories.TryGetValue(m_CurrentCategory, out category) && category != null)
                {
                    m_DataPanelManager.IssueCommand(m_CurrentCategory, nCommandId, category.ResultsCtrl.GetSelectedItems());
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }
        /// <summary>
        /// Stores the vertical and horizontal pairs independently. A pair is stored only if both
        /// edges are above 0 and inside the virtual screen size, and its span exceeds the minimum.
        /// Example: on a 1920 by 1080 screen, top 100 and bottom 500 are stored when 400 exceeds
        /// MinHeight. A top of 0 or any negative coordinate is never stored.
        /// </summary>
        internal void SaveLocationInfo(int top, int bottom, int left, int right)
        {
            double dVirtualScreenWidth = SystemParameters.VirtualScreenWidth;
            double dVirtualScreenHeight = SystemParameters.VirtualScreenHeight;

            if (top > 0 && top <= dVirtualScreenHeight && bottom <= dVirtualScreenHeight && bottom > 0)
            {
                if (bottom - top > MinHeight)
                {
                    ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "Top", top);
                    ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "Bottom", bottom);
                }
            }

            if (left > 0 && left <= dVirtualScreenWidth && right <= dVirtualScreenWidth && right > 0)
            {
                if (right - left > MinWidth)
                {
                    ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "Left", left);
                    ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "Right", right);
                }
            }
        }

        /// <summary>
        /// Unlike saving, Top and Left are applied even when the opposite edge is unusable. Height
        /// and Width are applied only when that edge is above 0 and the span exceeds the minimum.
        /// Example: top 100 and bottom -1 move the window but keep its height.
        /// </summary>
        internal void SetLocationInfo(int top, int bottom, int left, int right)
        {
            try
            {
                double dVirtualScreenWidth = SystemParameters.VirtualScreenWidth;
                double dVirtualScreenHeight = SystemParameters.VirtualScreenHeight;

                if (top > 0 && top <= dVirtualScreenHeight && bottom <= dVirtualScreenHeight)
                {
                    Top = top;
                    if (bottom > 0)
                    {
                        if (bottom - top > MinHeight)
                        {
                            Height = bottom - top;
                        }
                    }
                }

                if (left > 0 && left <= dVirtualScreenWidth && right <= dVirtualScreenWidth)
                {
                    Left = left;
                    if (right > 0)
                    {
                        if (right - left > MinWidth)
                        {
                            Width = right - left;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        /// <summary>
        /// The view is swapped only when the id changes, and sizes are always recalculated. For an
        /// unknown id, m_CurrentCategory is still updated and every category button is deactivated,
        /// while the data area keeps its old content.
        /// </summary>
        internal void SetCurrentCategory(int nPanelId)
        {
            try
            {
                if (m_CurrentCategory != nPanelId)
                {
                    m_CurrentCategory = nPanelId;
                    Category category = null;
                    if (m_Categories.TryGetValue(m_CurrentCategory, out category) && category != null)
                    {
                        spData.Children.Clear();
                        // The selection is cleared on every switch, so a command never acts on
                        // items chosen during an earlier visit.
                        category.ResultsCtrl.ClearSelection();
                        spData.Children.Add(category.ResultsCtrl);
                        spCommands.Children.Clear();
                        spCommands.Children.Add(category.CommandButtons);
                    }

                    foreach (KeyValuePair<int, Category> entry in m_Categories)
                    {
                        if (entry.Key == m_CurrentCategory)
                        {
                            entry.Value.CategoryCtrl.ActivateIt(true);
                        }
                        else
                        {
                            entry.Value.CategoryCtrl.ActivateIt(false);
                        }
                    }

                    if (m_Title != null && category != null)
                    {
                        // The title follows the selected category only when that category exists.
                        m_Title.SetTitle(category.CategoryCtrl.Title);
                    }
                }

                RecalculateSizes();
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        internal void SetCurrentCategory()
        {
            try
            {
                // Selects the first key in the dictionary's enumeration order, but only when
                // nothing is selected yet.
                if (m_CurrentCategory == -1 && m_Categories.Keys.Count > 0)
                {
                    SetCurrentCategory(m_Categories.Keys.First());
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        internal void AddPanel(string strName,
                string strActiveImageId, string strInActiveImageId,
                out int nPanelId)
        {
            // The caller gets -1 if the id cannot be assigned.
            nPanelId = -1;
            try
            {
                nPanelId = GetNextAvailablePanelId();
                Category category = new Category(nPanelId, strName, strActiveImageId, strInActiveImageId, this);
                m_Categories.Add(nPanelId, category);
                // The first category button gets no top margin. Later buttons get 5 above them to
                // separate the stack.
                if (spCategory.Children.Count == 0)
                {
                    category.CategoryCtrl.Margin = new Thickness(0, 0, 5, 0);
                }
                else
                {
                    category.CategoryCtrl.Margin = new Thickness(0, 5, 5, 0);
                }
                spCategory.Children.Add(category.CategoryCtrl);
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }

        }

        internal void AddCommand(int nPanelId, string strName, string strImageId, eCommandsTriggerType nCommandTriggerType, out int nCommandId)
        {
            // Stays -1 when nPanelId is unknown, so callers can detect that no command was added.
            nCommandId = -1;
            try
            {
                Category category = null;
                if (m_Categories.TryGetValue(nPanelId, out category) && category != null)
                {
                    category.AddCommand(strName, strImageId, nCommandTriggerType, this, out nCommandId);
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        #endregion

        #region Private Methods.

        /// <summary>
        /// Returns the lowest non-negative id not in use. Example: with keys 0, 1 and 3 present,
        /// the result is 2.
        /// </summary>
        private int GetNextAvailablePanelId()
        {
            int nPanelId = 0;
            try
            {
                Category category = null;
                while (m_Categories.TryGetValue(nPanelId, out category))
                {
                    ++nPanelId;
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }

            return nPanelId;
        }
        #endregion

        #region Public Methods.

        /// <summary>
        /// Unknown ids are ignored.
        /// </summary>
        internal void AllowMultiSelect(bool bAllow, int nPanelId)
        {
            try
            {
                Category category = null;
                if (m_Categories.TryGetValue(nPanelId, out category) && category != null)
                {
                    category.ResultsCtrl.AllowMultiSelect(bAllow);
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Escape)
                {
                    // Escape hides the window rather than closing it, so its categories and data
                    // survive, and showing it again triggers the width nudge in
                    // DataPanelWindow_IsVisibleChanged.
                    Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                // Currently ignored, no one cares.
            }
        }

        #endregion

        #region Dispose Pattern.

        /// <summary>
        /// Owned objects are released only on the explicit Dispose path. The finalizer call with
        /// false touches nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // To protect from Finalizer thread
                if (m_Timer != null)
                {
                    m_Timer.Dispose();
                }
                if (GeneralSettings != null)
                {
                    GeneralSettings.Dispose();
                }
                if (m_BitmapsUtils != null)
                {
                    m_BitmapsUtils.Dispose();
                }
            }
        }

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources.  
            Dispose(true);

            // Tell the garbage collector that the object doesn't require any  
            // cleanup when collected since Dispose was called explicitly.  
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Plain holder for one result row. Id and Data start empty and Description starts as
    /// placeholder text, so none of the three is null after construction.
    /// </summary>
    public class ResultItem
    {
        public ResultItem()
        {
            Id = "";
            Data = "";
            Description = "Description";
        }

        public string Id { get; set; }
        public string Data { get; set; }
        public string Description { get; set; }
    }
}
