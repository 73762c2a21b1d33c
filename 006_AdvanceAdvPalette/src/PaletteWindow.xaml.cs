/*
 * Runs a WPF palette window that loads a per-user copy of its palette and settings XML, builds
 * category buttons in one column and item rows in a scrolling area, and, for the pick-list style,
 * adds a preview side bar with a splitter. Each category's items sit in one vertical StackPanel of
 * horizontal row panels. These panels are cached by category Id and swapped into ScrollItems when
 * a category is chosen. In editing mode an add-new placeholder appears and items and categories
 * can be dragged; each drag step reflows the rows, and each data change is written back to the
 * user XML file. Width, snapping to the parent window's edges, auto-hide, minimizing and
 * magnetization to other palettes are computed here. Location, flags and links are handed to the
 * AdvPalette host to store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using Advance.AdvSettings;
using Advance.AdvTranslations;
using Drawing = System.Drawing;

namespace Advance.AdvPalette
{
    /// <summary>
    /// Interaction logic for PaletteWindow.xaml
    /// </summary>
    public partial class PaletteWindow : Window, IMagnetizableWindow, IDisposable
    {
        /// <summary>
        /// Offsets from the parent window's left and right edges used when snapping. They are
        /// static, so every palette window shares them. GetChildWindows resets each to 10 and then
        /// adds the widths of the parent's child bars aligned to that side.
        /// </summary>
        private static double m_dParentDockOffsetLeft = 10;
        private static double m_dParentDockOffsetRight = 10; 

        /// <summary>
        /// Index passed to GetWindowLong to read a child window's style; EnumWindow tests the two
        /// CBRS_ALIGN bits below against that style value.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const long CBRS_ALIGN_LEFT = 0x1000;
        private const long CBRS_ALIGN_RIGHT = 0x4000;
        /// <summary>
        /// Message that arrives when the user finishes moving or sizing the window; WndProc reacts
        /// to it by handing keyboard focus back to the parent window.
        /// </summary>
        private const int WM_EXITSIZEMOVE = 0x0232;

        #region Attributes

        /// <summary>
        /// Maps a category Id to its built vertical panel of item rows, so switching categories
        /// reuses controls. Leaving edit mode, changing settings, deleting a category and ending a
        /// drag all clear it, which makes SetCurrentPaletteCategory rebuild the rows. The favorites
        /// entry is removed by the string form of FavoritesCategoryId, so it is dropped only when
        /// the favorites category's Id equals that string.
        /// </summary>
        private Dictionary<string, StackPanel> m_ItemsDictionary = new Dictionary<string, StackPanel>();
        private SettingsData m_GeneralSettings;
        private PaletteData m_PaletteData = null;
        private AdvPalette m_Palette = null;
        private WindowResizer m_Resizer;
        private bool m_bDuringResize = false;
        /// <summary>
        /// Folder holding the shipped default XML files; defaults are only read from here, never
        /// written.
        /// </summary>
        private string m_strDataPath = "";
        /// <summary>
        /// Folder for the per-user copies; every Serialize call and the settings watcher use this
        /// path.
        /// </summary>
        private string m_strUserPath = "";
        /// <summary>
        /// Palette file name without extension; InitializeControls appends "_User", so every later
        /// path built from it points at the user copy.
        /// </summary>
        private string m_strPaletteName = "";
        private IntPtr m_hwndParent;
        private IntPtr m_hWnd;
        private bool m_bDuringDragMove = false;
        private IntPtr m_PreviousFocusedHwnd;
        private NativeMethods.RECT m_ParentRect;
        /// <summary>
        /// Height restored when the window is un-minimized. The constructors read ActualHeight
        /// before any layout pass, when it is 0, and Minimize fills it again whenever it is 0.
        /// </summary>
        private double m_dBkpHeight;
        private TitleBar m_Title;
        private SideBarCtrl m_SideBar;
        private BitmapUtils m_BitmapsUtils;
        private HideButton m_HideButton;
        private bool m_bHasSideBar = false;
        /// <summary>
        /// Category whose rows are shown; SetCurrentPaletteCategory sets it only when a matching
        /// category control exists in spCategory, otherwise it stays null.
        /// </summary>
        private PaletteCategory m_CurrentCategory;
        private FileSystemWatcher m_Watcher;
        private bool m_bHasLoaded = false;
        private bool m_bAutoHide = false;
        private bool m_bIsMinimized = false;
        /// <summary>
        /// Auto-hide delay timer, created lazily on the first mouse leave and reused after that.
        /// </summary>
        private Timer m_Timer;
        private bool m_bIsItemEditing = false;
        private bool m_bIsCategoryEditing = false;
        private bool m_bDuringDragMoveItem = false;
        private bool m_bDuringScrollItems = false;
        private bool m_bUpdateResizeMode = false;
        private bool m_bShouldDock = false;
        /// <summary>
        /// Row holding the add-new item control; it exists only while items are being edited and
        /// sits at index 0 of the shown panel.
        /// </summary>
        private StackPanel m_AddNewItemSP;
        /// <summary>
        /// Row holding the add-new category control, inserted at index 0 of the categories panel
        /// while categories are being edited.
        /// </summary>
        private StackPanel m_AddNewCategorySP;
        private MagnetizableWindow m_MagnetizeImpl;
        /// <summary>
        /// Item the mouse was over at the last grid drag step; with m_bCurrentInsertRight it lets
        /// MoveItemChanged skip steps that would rebuild the same layout.
        /// </summary>
        private PaletteItemCtrl m_CurrentPic;
        private bool m_bCurrentInsertRight;
        /// <summary>
        /// Width to give the side bar when it is expanded again; RecomputeWindowSize stores the
        /// right column width here when the side bar collapses.
        /// </summary>
        private double m_dSideBarWidth = 200;
        /// <summary>
        /// Column count the shown rows were built with; UpdateAccordingToDefaultSettings compares
        /// it with the settings file to decide whether to rebuild all rows.
        /// </summary>
        private int m_nNumberOfItemColumns = 1;
        string m_sPromptsXML = "UXPrompts";
        /// <summary>
        /// Row index of the dashed placeholder during a list item drag, and below the index in
        /// spCategory of the placeholder during a category drag; -1 means none is shown.
        /// </summary>
        private int m_nDummySPItemPos = -1;
        private int m_nDummySPCategoryPos = -1;
        #endregion

        #region Constructors

        /// <summary>
        /// Uses one folder for both defaults and user copies. InitializeComponent must run first
        /// because InitializeControls fills the named XAML elements. InitializeControls disposes
        /// and rethrows on any failure, so a constructor either yields a working window or throws.
        /// </summary>
        public PaletteWindow(string strDataPath, string strResourcePath, string strPaletteName, AdvPalette palette)
        {
            InitializeComponent();
            m_MagnetizeImpl = new MagnetizableWindow(this);
            CurrentGroupIndex = 0;
            m_Palette = palette;
            m_strDataPath = strDataPath;
            m_strUserPath = strDataPath;
            m_strPaletteName = strPaletteName;
            m_BitmapsUtils = new BitmapUtils(m_strDataPath, strResourcePath);
            m_bDuringResize = false;
            m_Resizer = new WindowResizer(this);
            m_dBkpHeight = this.ActualHeight;
            InitializeControls();
        }

        /// <summary>
        /// Same as the other constructor but keeps user copies in strUserDataPath;
        /// CurrentGroupIndex is not assigned here and keeps its default of 0.
        /// </summary>
        public PaletteWindow(string strDataPath, string strUserDataPath, string strResourcePath, string strPaletteName, AdvPalette palette)
        {
            InitializeComponent();
            m_MagnetizeImpl = new MagnetizableWindow(this);
            m_Palette = palette;
            m_strDataPath = strDataPath;
            m_strUserPath = strUserDataPath;
            m_strPaletteName = strPaletteName;
            m_BitmapsUtils = new BitmapUtils(m_strDataPath, strResourcePath);
            m_bDuringResize = false;
            m_Resizer = new WindowResizer(this);
            m_dBkpHeight = this.ActualHeight;
            InitializeControls();
        }

        /// <summary>
        /// Calls Dispose(false), which releases nothing, since all clean-up sits in the disposing
        /// branch.
        /// </summary>
        ~PaletteWindow()
        {
            Dispose(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reacts only to a real change. The flag is set before
        /// CurrentCategory_EditingAnimationChange, which reads it to start or stop animations and
        /// to add or remove the add-new row. Turning editing off saves the palette, drops all
        /// cached rows and rebuilds the current category, so drag placeholders and dummy items
        /// disappear.
        /// </summary>
        public bool ItemEditing
        {
            get { return m_bIsItemEditing; }
            set
            {
                if (m_bIsItemEditing != value)
                {
                    m_bIsItemEditing = value;
                    CurrentCategory_EditingAnimationChange();
                    if (m_bHasSideBar)
                    {
                        // The side bar's hide button is hidden while items are edited and shown
                        // again afterwards.
                        spHide.Visibility = m_bIsItemEditing ? Visibility.Collapsed : Visibility.Visible;
                    }

                    if (m_bIsItemEditing == false)
                    {
                        DuringScrollItems = false;
                        m_PaletteData.Serialize(m_strUserPath + System.IO.Path.DirectorySeparatorChar + m_strPaletteName + ".xml");
                        m_ItemsDictionary.Clear();
                        SetCurrentPaletteCategory(m_CurrentCategory);
                    }

                }
            }
        }

        /// <summary>
        /// Works like ItemEditing: it toggles category animations and the add-new category row.
        /// Turning it off saves the palette file and rebuilds the shown category from scratch.
        /// </summary>
        public bool CategoryEditing
        {
            get { return m_bIsCategoryEditing; }
            set
            {
                if (m_bIsCategoryEditing != value)
                {
                    m_bIsCategoryEditing = value;
                    CurrentCategory_EditingAnimationChange();
                    if (m_bIsCategoryEditing == false)
                    {
                        m_PaletteData.Serialize(m_strUserPath + System.IO.Path.DirectorySeparatorChar + m_strPaletteName + ".xml");
                        m_ItemsDictionary.Clear();
                        SetCurrentPaletteCategory(m_CurrentCategory);
                    }
                }
            }
        }

        public double SideBarWidth
        {
            get { return m_dSideBarWidth; }
            set { m_dSideBarWidth = value; }
        }

        public bool HasSideBar
        {
            get { return m_bHasSideBar; }
            set { m_bHasSideBar = value; }
        }

        public SideBarCtrl SideBar
        {
            get { return m_SideBar; }
            set { m_SideBar = value; }
        }

        public IntPtr HwndParent
        {
            get { return m_hwndParent; }
            set { m_hwndParent = value; }
        }

        public bool DuringDragMove
        {
            get { return m_bDuringDragMove; }
            set { m_bDuringDragMove = value; }
        }

        public bool DuringDragMoveItem
        {
            get { return m_bDuringDragMoveItem; }
            set
            {
                if (m_bDuringDragMoveItem != value)
                {
                    m_bDuringDragMoveItem = value;
                }
            }
        }

        public bool DuringResize
        {
            get { return m_bDuringResize; }
            set { m_bDuringResize = value; }
        }

        public bool DuringScrollItems
        {
            get { return m_bDuringScrollItems; }
            set { m_bDuringScrollItems = value; }
        }

        public bool ShouldDock
        {
            get { return m_bShouldDock; }
            set { m_bShouldDock = value; }
        }

        public PaletteData PaletteData
        {
            get { return m_PaletteData; }
        }

        public SettingsData GeneralSettings
        {
            get { return m_GeneralSettings; }
            set { m_GeneralSettings = value; }
        }

        /// <summary>
        /// AutoHide is first assigned in InitializeControls before the TitleBar exists, so the
        /// button refresh is skipped when m_Title is still null.
        /// </summary>
        public bool AutoHide
        {
            get { return m_bAutoHide; }
            set
            {
                m_bAutoHide = value;
                if (m_Title != null)
                    m_Title.UpdateAutoHideButtonImage();
            }
        }

        /// <summary>
        /// The title shows the palette name when minimized or when no category is current, and the
        /// category name otherwise.
        /// </summary>
        public bool IsMinimized
        {
            get { return m_bIsMinimized; }
            set
            {
                m_bIsMinimized = value;
                if (m_Title != null)
                {
                    m_Title.UpdateMinimizeButtonImage();
                    m_Title.SetTitle(IsMinimized || m_CurrentCategory == null ? this.PaletteData.Name : m_CurrentCategory.Name);
                }
            }
        }

        public BitmapUtils BitmapUtils
        {
            get { return m_BitmapsUtils; }
        }

        /// <summary>
        /// Same file that InitializeControls copies on first run and that m_Watcher observes.
        /// </summary>
        public string SettingsFilePath
        {
            get { return m_strUserPath + System.IO.Path.DirectorySeparatorChar + "UXThemeSettings_User.xml"; }
        }

        public string DataPath
        {
            get { return m_strDataPath; }
        }

        public string PromptsXML
        {
            get { return m_sPromptsXML; }
        }

        public FileSystemWatcher SettingsFileWatcher
        {
            get { return m_Watcher;}
        }

        public bool HasLoaded
        {
            get { return m_bHasLoaded; }
        }

        /// <summary>
        /// Categories of the group at CurrentGroupIndex. Most layout code goes through this list,
        /// so an index outside Groups makes those calls throw.
        /// </summary>
        public List<PaletteCategory> CurrentCategories
        {
            get
            { 
                return m_PaletteData.Groups[CurrentGroupIndex].Categories;
            }
        }

        public int CurrentGroupIndex
        {
            get;
            set;
        }

        public PaletteGroup CurrentGroup
        {
            get { return PaletteData.Groups[CurrentGroupIndex]; }
        }
        #endregion

        #region Methods

        #region Initialization Methods

        /// <summary>
        /// On first run, default settings and palette files are copied to the user folder. After
        /// that only the user copies are read and written. Any exception releases what was set up
        /// and is passed on, so the window is not created.
        /// </summary>
        private void InitializeControls()
        {
            // Order matters: palette data must be loaded before settings, the title bar and
            // categories use it, and the first category is shown before the remaining ones are
            // built in the background.
            try
            {
                string historyFile = m_strUserPath + System.IO.Path.DirectorySeparatorChar + "UXThemeSettings_User.xml";
                if (!File.Exists(historyFile))
                    File.Copy(m_strDataPath + System.IO.Path.DirectorySeparatorChar + "UXThemeSettings.xml", historyFile);

                string paletteFile = m_strUserPath + System.IO.Path.DirectorySeparatorChar + m_strPaletteName + "_User.xml";
                if (!File.Exists(paletteFile))
                    File.Copy(m_strDataPath + System.IO.Path.DirectorySeparatorChar + m_strPaletteName + ".xml", paletteFile);
                // For example, a palette named "Tools" is read from and written to
                // "Tools_User.xml" from here on.
                m_strPaletteName = m_strPaletteName + "_User";
                m_PaletteData = new PaletteData();
                m_PaletteData.Deserialize(m_strUserPath + System.IO.Path.DirectorySeparatorChar + m_strPaletteName + ".xml");
                // PatchPaletteXML returns true only when it applied a patch with a different
                // version. The new version is saved with the data, so the same patch is not
                // applied again on the next start.
                if (PatchPaletteXML())
                    m_PaletteData.Serialize(m_strUserPath + System.IO.Path.DirectorySeparatorChar + m_strPaletteName + ".xml");

                m_GeneralSettings = new SettingsData();
                m_GeneralSettings.Deserialize(this.SettingsFilePath);
                // Records the column count the rows are built with, for later comparison in
                // UpdateAccordingToDefaultSettings.
                m_nNumberOfItemColumns = m_GeneralSettings.PaletteItemColumns;

                // Watches only last-write changes of the user settings file. Its events arrive off
                // the UI thread, so OnGeneralSettingsChanged posts the refresh to the Dispatcher.
                m_Watcher = new FileSystemWatcher();
                m_Watcher.Path = m_strUserPath + System.IO.Path.DirectorySeparatorChar;
                m_Watcher.Filter = "UXThemeSettings_User.xml";
                m_Watcher.IncludeSubdirectories = false;
                m_Watcher.NotifyFilter = NotifyFilters.LastWrite;
                m_Watcher.Changed += new FileSystemEventHandler(OnGeneralSettingsChanged);
                m_Watcher.EnableRaisingEvents = true;

                AutoHide = m_PaletteData.AutoHide;
                SolidColorBrush b = new SolidColorBrush();
                // ConvertFromString throws on an unreadable colour, which fails initialization.
                b.Color = (Color)ColorConverter.ConvertFromString(m_GeneralSettings.BkgColor);
                rcBkgItemsColor.Fill = b;
                BitmapImage bmp = null;
                // A pick-list palette with a preview resource library takes its background image
                // from that library; every other palette uses ResourceDll.
                if (m_PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList && !String.IsNullOrEmpty(this.PaletteData.PreviewResourceDll))
                {
                    bmp = this.BitmapUtils.GetImage(this.PaletteData.Image, this.PaletteData.PreviewResourceDll, true);
                }
                else
                {
                    bmp = this.BitmapUtils.GetImage(this.PaletteData.Image, this.PaletteData.ResourceDll, true);
                }
                
                if (bmp != null)
                    rcBkgItemsImage.Fill = new ImageBrush(bmp);
                spTitle.Children.Clear();
                m_Title = new TitleBar(this);
                spTitle.Children.Add(m_Title);
                rcBkgItemsColor.Opacity = m_GeneralSettings.Opacity;
                rcBkgItemsImage.Opacity = m_GeneralSettings.Opacity;

                // Only the pick-list style turns the side bar on here; the other styles keep the
                // hide panel collapsed and get no resize grip.
                if (m_PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                    m_bHasSideBar = true;
                if (m_bHasSideBar)
                {
                    spSideBar.Children.Clear();
                    m_SideBar = new SideBarCtrl(this);
                    m_SideBar.PreviewText = "";
                    // The side bar starts with the first palette-level preview image, if any;
                    // category and item previews replace it later.
                    if(this.PaletteData.PreviewStartImages!=null && this.PaletteData.PreviewStartImages.Count>0)
                        m_SideBar.PreviewImage = this.BitmapUtils.GetImage(this.PaletteData.PreviewStartImages[0],this.PaletteData.PreviewResourceDll, true);
                    spSideBar.Children.Add(m_SideBar);
                    ResizeMode = ResizeMode.CanResizeWithGrip;
                    spHide.Visibility = Visibility.Visible;
                    spHide.Children.Clear();
                    m_HideButton = new HideButton(this.m_SideBar, this);
                    spHide.Children.Add(m_HideButton);
                    m_HideButton.Visibility = Visibility.Visible;
                }
                else
                {
                    spHide.Visibility = Visibility.Collapsed;
                }
                spCategory.Children.Clear();
                this.ScrollItems.Content = null;
                // Every category gets a button now, but only the first category's rows are built
                // and shown; BackgroundDoWork builds the rest.
                for (int k = 0; k < this.CurrentCategories.Count; k++)
                {
                    this.CreateCategory(this.CurrentCategories[k], k);

                    if (k == 0)
                    {
                        this.SetCurrentPaletteCategory(this.CurrentCategories[k]);
                    }
                }
                Translations.AddResource(m_strDataPath + System.IO.Path.DirectorySeparatorChar + m_sPromptsXML + ".xml");

                // The worker only hands the build back to the UI thread. The rows for categories 1
                // and up are therefore created on the Dispatcher after the constructor has
                // returned.
                BackgroundWorker bk = new BackgroundWorker();
                bk.DoWork += BackgroundDoWork;
                bk.RunWorkerCompleted += BackgroundWorkCompleted;
                bk.RunWorkerAsync();
            }
            catch (Exception) { Dispose(); throw; }
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the worker thread until the UI thread has built the cached
        /// panels for every category after the first. Index 0 is skipped because
        /// SetCurrentPaletteCategory already built it. Any exception is dropped.
        /// </summary>
        private void BackgroundDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        for (int k = 1; k < this.CurrentCategories.Count; k++)
                        {
                            this.CreatePaletteCategoriesBackground(this.CurrentCategories[k]);
                        }
                    }
                    ));
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Disposes the finished worker; nothing else depends on its result.
        /// </summary>
        private void BackgroundWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker w = sender as BackgroundWorker;
            if (w != null)
            {
                w.Dispose();
            }
        }

        /// <summary>
        /// Only Changed events trigger a refresh, and each one queues its own call to
        /// UpdateAccordingToDefaultSettings on the UI thread.
        /// </summary>
        private void OnGeneralSettingsChanged(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Changed)
            {
                Dispatcher.BeginInvoke(new Action(
                    delegate()
                    {
                        UpdateAccordingToDefaultSettings();
                    }), null);
            }
        }

        /// <summary>
        /// Sets the widths of the items area, its background grid and the window. The items area
        /// grows by dOffset plus the extra offsets, but never drops below the width needed for the
        /// configured item columns. dWidthOffset widens only the window, for a category column that
        /// changed width. Exceptions are ignored.
        /// </summary>
        private void CalculateWidth(double dOffset, double dWidthOffset, double dAdditionalWithOffset)
        {
            try
            {
                double dVerticalScrollBarWidth = 0;
                // Adds 5 when the vertical scroll bar is hidden, so the area keeps some room on
                // the right.
                if (this.ScrollItems.ComputedVerticalScrollBarVisibility != Visibility.Visible)
                {
                    dVerticalScrollBarWidth = 5;
                }

                double dMinWidth = 0;
                if (m_PaletteData.PaletteDisplayStyle != (int)PaletteDisplayStyle.PickList)
                {
                    // Minimum width for grid-style palettes: item width times columns, 5 between
                    // columns, plus 20. For example, 60 wide items in 3 columns give 180 + 10 + 20
                    // = 210. Pick lists have no minimum.
                    dMinWidth = m_GeneralSettings.PaletteItemWidth * m_GeneralSettings.PaletteItemColumns + 5 * (m_GeneralSettings.PaletteItemColumns - 1) + 20;
                }

                double dWidth = 0;
                // Example: ScrollItems 150 wide, scroll bar hidden, all offsets 0, minimum 210.
                // 150 + 5 + 0 + 0 + 10 = 165 is below 210, so both the items area and its
                // background become 210. The window width becomes the category column width plus
                // 210.
                if (this.ScrollItems.ActualWidth + (dVerticalScrollBarWidth + dAdditionalWithOffset) + dOffset + 10 < dMinWidth)
                {
                    this.ScrollItems.Width = dMinWidth;
                    gridBkgItems.Width = dMinWidth;
                    dWidth = this.ScrollCategories.ActualWidth + dMinWidth;
                }
                else
                {
                    this.ScrollItems.Width = this.ScrollItems.ActualWidth + (dVerticalScrollBarWidth + dAdditionalWithOffset) + dOffset;
                    gridBkgItems.Width = (this.ScrollItems.ActualWidth + (dVerticalScrollBarWidth + 4) + dOffset);
                    dWidth = (this.ScrollCategories.ActualWidth + gridBkgItems.Width + dWidthOffset);
                }

                // An items area under 70 wide makes the method stop here, after the items area has
                // been resized but before the window is.
                if (this.ScrollItems.ActualWidth < 70)
                    return;
                if (m_Title != null)
                {
                    m_Title.SetWidth(dWidth);
                    if (m_bHasSideBar)
                    {
                        
                        // With the side bar shown, the left column is pinned to the computed width
                        // and the window grows by the side bar's width. That width is the measured
                        // one, or the host's saved width when the side bar has not been laid out
                        // yet.
                        if (!m_SideBar.IsMinimized)
                        {
                            if (m_SideBar.ActualWidth > 0)
                            {
                                cdLeftColumn.Width = new GridLength(dWidth);
                                dWidth += m_SideBar.ActualWidth;
                                m_SideBar.SetWidth(m_SideBar.ActualWidth);
                                cdRightColumn.Width = new GridLength(m_SideBar.ActualWidth, GridUnitType.Star);
                               
                            }
                            else if (m_Palette.SideBarWidth > 0)
                            {
                                cdLeftColumn.Width = new GridLength(dWidth);
                                dWidth += m_Palette.SideBarWidth;
                                m_SideBar.SetWidth(m_Palette.SideBarWidth);
                                cdRightColumn.Width = new GridLength(m_Palette.SideBarWidth, GridUnitType.Star);
                            }
                        }
                        else
                        {
                            m_SideBar.SetWidth(dWidth);
                        }
                        // The side bar and its background start 5 below the title bar.
                        spSideBar.Margin = new Thickness() { Top = spTitle.ActualHeight + 5, Bottom = 0 };
                        rcSideBarBackground.Margin = new Thickness() { Top = spTitle.ActualHeight + 5, Bottom = 0 };
                    }
                }

                this.Width = dWidth;

                // Without a side bar the window width is locked by setting its minimum and maximum
                // to the same value, so the user cannot resize it sideways.
                if (!m_bHasSideBar)
                {
                    cdRightColumn.MinWidth = 0;
                    cdRightColumn.Width = new GridLength(0);
                    cdLeftColumn.Width = new GridLength(dWidth); ;
                    cdLeftColumn.MinWidth = dWidth;
                    cdLeftColumn.MaxWidth = dWidth;
                    this.MinWidth = dWidth;
                    this.MaxWidth = dWidth;
                }
               
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Appends a category button. The first one gets no top margin and the others get 5 above
        /// them, so the spacing stays even.
        /// </summary>
        private void CreateCategory(PaletteCategory pc, int nIndex)
        {
            try
            {
                PaletteCategoryCtrl Temp = new PaletteCategoryCtrl(pc, this);
                if (nIndex == 0)
                {
                    Temp.Margin = new Thickness(0, 0, 5, 0);
                }
                else
                {
                    Temp.Margin = new Thickness(0, 5, 5, 0);
                }
                spCategory.Children.Add(Temp);
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Appends one item control to a category panel. Items fill the last row until it holds the
        /// column count (always 1 for pick lists), and then a new row is started. Separators get a
        /// row of their own with a fresh row after them, and a row ender starts a new row after
        /// itself. Exceptions are ignored.
        /// </summary>
        private void CreateItem(PaletteItem pi, StackPanel spCurrentItems)
        {
            try
            {
                UIElement Temp = null;
                int nPaletteItemColumns = m_GeneralSettings.PaletteItemColumns;
                if (this.PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                {
                    Temp = new PaletteListItemCtrl(pi, this);
                    nPaletteItemColumns = 1;
                    // Pick-list rows span the grid width minus the category column and 20.
                    // Separators and row enders keep their own width.
                    double dWidthListItem = this.MainGrid.ActualWidth - spCategory.ActualWidth - 20;
                    PaletteListItemCtrl litem = Temp as PaletteListItemCtrl;
                    if (pi.AddSeparator == false && pi.IsRowEnder == false)
                    {
                        if (litem != null && dWidthListItem > 0)
                        {
                            litem.SetItemWidth(dWidthListItem);
                        }
                    }
                }
                else
                {
                    Temp = new PaletteItemCtrl(pi, this);
                }

                
                double LeftMargin = 5;
                double RightMargin = 0;
                double BottomMargin = 5;
                double TopMargin = 0;
                StackPanel spItem = GetCurrentStackPanel(spCurrentItems);
                if (spItem != null)
                {
                    if (spItem.Children.Count == 0)
                    {
                        LeftMargin = 8;
                    }
                    // Margin rules shared with RecomputeCurrentItemsMargins. Thickness takes left,
                    // top, right, bottom, so the value named RightMargin is applied as the top
                    // margin and TopMargin as the right one.
                    if (spCurrentItems.Children.Count == 1 && spItem.Children.Count < nPaletteItemColumns)
                    {
                        RightMargin = 5;
                    }

                    if (spItem.Children.Count + 1 == nPaletteItemColumns)
                    {
                        TopMargin = 5;
                    }

                    if (pi.AddSeparator)
                    {
                        LeftMargin = 8;
                        RightMargin = 5;
                        TopMargin = 5;
                        BottomMargin = 8;
                    }
                    if (this.PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                    {
                        (Temp as PaletteListItemCtrl).Margin = new Thickness(LeftMargin, RightMargin, TopMargin, BottomMargin);
                    }
                    else
                    {
                        (Temp as PaletteItemCtrl).Margin = new Thickness(LeftMargin, RightMargin, TopMargin, BottomMargin);
                    }
                    // The separator goes into a new row, and an empty row is added after it, so
                    // the next item cannot join the separator's row.
                    if (pi.AddSeparator)
                    {
                        StackPanel nStackPan = AddNewStackPanelForItems(spCurrentItems);
                        nStackPan.Children.Add(Temp);
                        AddNewStackPanelForItems(spCurrentItems);
                    }
                    else if (m_AddNewItemSP != null && spCurrentItems.Children.Count == 1 && this.ItemEditing)
                    {
                        StackPanel nStackPan = AddNewStackPanelForItems(spCurrentItems);
                        nStackPan.Children.Add(Temp);
                    }
                    else
                    {
                        spItem.Children.Add(Temp);
                        // Example with 3 columns: the third item fills the row and a new empty row
                        // is appended right away, so the next item lands there. A row ender that
                        // also fills its row adds a second row, which stays empty.
                        if (spItem.Children.Count == nPaletteItemColumns)
                        {
                            spItem = AddNewStackPanelForItems(spCurrentItems);
                        }
                        if (pi.IsRowEnder)
                        {
                            AddNewStackPanelForItems(spCurrentItems);
                        }
                    }
                }
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Appends an empty horizontal row to the category panel and returns it; rows are only ever
        /// added at the end here.
        /// </summary>
        private static StackPanel AddNewStackPanelForItems(StackPanel spCurrentItems)
        {
            StackPanel nSpItem = new StackPanel();
            nSpItem.Orientation = Orientation.Horizontal;
            spCurrentItems.Children.Add(nSpItem);
            return nSpItem;
        }

        /// <summary>
        /// Returns the last row of the panel, creating the first row when the panel is empty. If
        /// the last child is not a StackPanel the result is null, and CreateItem then skips the
        /// item.
        /// </summary>
        private static StackPanel GetCurrentStackPanel(StackPanel spCurrentItems)
        {
            StackPanel spRetVal = null;
            try
            {
                if (spCurrentItems.Children.Count > 0)
                {
                    spRetVal = spCurrentItems.Children[spCurrentItems.Children.Count - 1] as StackPanel;
                }
                else
                {
                    spRetVal = AddNewStackPanelForItems(spCurrentItems);
                }
            }
            catch (Exception e) { }
            return spRetVal;
        }

        /// <summary>
        /// Any size change first ends item and category editing, which saves and rebuilds the rows.
        /// The two scroll areas follow the window height only while the window is more than 30
        /// above MinHeight, so the minimized height does not shrink them.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (ItemEditing)
                {
                    ItemEditing = false;
                }
                if (CategoryEditing)
                {
                    CategoryEditing = false;
                }

                if (this.Height - 30 > this.MinHeight)
                {
                    this.ScrollCategories.Height = this.Height - spTitle.ActualHeight - 20;
                    this.ScrollItems.Height = this.Height - spTitle.ActualHeight - 20;
                }

                if (m_bHasSideBar)
                {
                    RecomputeWindowSize();
                }

                m_bUpdateResizeMode = false;
                // A minimized window that is dragged and grows from exactly MinHeight counts as
                // restored. m_bUpdateResizeMode lets OnEndMove bring the resize grip back once the
                // drag ends.
                if (IsMinimized && !DuringResize && DuringDragMove)
                {
                    if (e.PreviousSize.Height == this.MinHeight)
                    {
                        if (e.PreviousSize.Height < e.NewSize.Height)
                        {
                            IsMinimized = false;
                            m_bUpdateResizeMode = true;
                        }
                    }
                }

            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Shows category pc. It removes the add-new row, takes pc's panel from the cache or builds
        /// it, and marks pc's button active and the others inactive. It also refreshes the preview,
        /// item widths and settings and sets the title, then puts the add-new row back while
        /// editing. Exceptions are ignored.
        /// </summary>
        internal void SetCurrentPaletteCategory(PaletteCategory pc)
        {
            try
            {
                StackPanel spCurrentItems = this.ScrollItems.Content as StackPanel;
                double nDummyHeight = 0, nDummyWidth = 0;
                // The add-new row is taken out of the panel that is shown now, before the switch,
                // and its size is kept so the new placeholder can match it.
                if (m_AddNewItemSP != null)
                {
                    foreach (UIElement item in this.m_AddNewItemSP.Children)
                    {
                        NewPaletteItemCtrl nTemp = item as NewPaletteItemCtrl;
                        if (nTemp != null)
                        {
                            nDummyHeight = nTemp.ActualHeight;
                            nDummyWidth = nTemp.ActualWidth;
                            break;
                        }
                    }
                    spCurrentItems.Children.Remove(this.m_AddNewItemSP);
                    this.m_AddNewItemSP = null;
                }

                string sOldCat = "";
                if (m_CurrentCategory != null)
                    sOldCat = m_CurrentCategory.Name;



                m_CurrentCategory = null;
                StackPanel nsp = null;
                // An Id not in the cache gets a new vertical panel filled through CreateItem. The
                // panel is attached to ScrollItems first, so CreateItem measures against the live
                // layout.
                if (m_ItemsDictionary.TryGetValue(pc.Id, out nsp) == false)
                {
                    m_ItemsDictionary.Remove(pc.Id);
                    nsp = new StackPanel();
                    nsp.Orientation = Orientation.Vertical;
                    m_ItemsDictionary.Add(pc.Id, nsp);
                    this.ScrollItems.Content = nsp;
                    for (int k = 0; k < pc.Items.Count; k++)
                    {
                        this.CreateItem(pc.Items[k], nsp);
                    }
                }
                else
                {
                    this.ScrollItems.Content = nsp;
                }

                // m_CurrentCategory is set again only when a button for pc is found, so a category
                // missing from spCategory leaves it null and no button active.
                foreach (UIElement item in this.spCategory.Children)
                {
                    if (item.GetType() != typeof(PaletteCategoryCtrl))
                        continue;
                    PaletteCategoryCtrl cat = item as PaletteCategoryCtrl;
                    if (cat != null)
                    {
                        if (pc.Id == cat.PaletteCategory.Id)
                        {
                            m_CurrentCategory = pc;
                            cat.Activate(true);
                            if (this.PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList && m_SideBar != null)
                            {
                                m_SideBar.PreviewText = "";
                                // Pick-list preview text is cleared, and the image changes only
                                // when the category has its own preview images; otherwise the
                                // previous image stays.
                                if (cat.PaletteCategory.PreviewCategoryImages != null && cat.PaletteCategory.PreviewCategoryImages.Count > 0)
                                    m_SideBar.PreviewImage = this.BitmapUtils.GetImage(cat.PaletteCategory.PreviewCategoryImages[0],this.PaletteData.PreviewResourceDll, true);
                            }

                            double dWidthListItem = this.MainGrid.ActualWidth - spCategory.ActualWidth - 20;
                            spCurrentItems = this.ScrollItems.Content as StackPanel;
                            // Cached panels may have been built at another width or with older
                            // settings, so every list item is resized and refreshed each time its
                            // category is shown.
                            foreach (StackPanel stackpanel in spCurrentItems.Children)
                            {
                                foreach (UIElement itemctrl in stackpanel.Children)
                                {
                                    if (this.PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                                    {
                                        PaletteListItemCtrl litem = itemctrl as PaletteListItemCtrl;
                                        if (litem != null)
                                        {
                                            if (dWidthListItem > 0)
                                            {
                                                litem.SetItemWidth(dWidthListItem);
                                            }
                                            litem.UpdateAccordingToDefaultSettings();
                                        }
                                    }
                                    else
                                    {
                                        PaletteItemCtrl pITem = itemctrl as PaletteItemCtrl;
                                        if (pITem != null)
                                        {
                                            pITem.UpdateAccordingToDefaultSettings();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            cat.Activate(false);
                        }
                    }
                    }

                if (m_Title != null)
                {
                    if(IsMinimized)
                        m_Title.SetTitle(this.PaletteData.Name);
                    else if(m_CurrentCategory!=null)
                        m_Title.SetTitle(m_CurrentCategory.Name);
                }
                spCurrentItems = this.ScrollItems.Content as StackPanel;
                
                if (this.m_AddNewItemSP == null && this.ItemEditing)
                {
                    // Without a measured placeholder (less than 5 in either direction), a default
                    // is used. For example, items 64 high and 60 wide in 3 columns give 44.8 by
                    // 190.
                    if (nDummyHeight < 5 || nDummyWidth < 5)
                    {
                        nDummyHeight = m_GeneralSettings.PaletteItemHeight * 0.7;
                        nDummyWidth = m_GeneralSettings.PaletteItemWidth * m_GeneralSettings.PaletteItemColumns + 5 * (m_GeneralSettings.PaletteItemColumns - 1);
                    }

                    this.m_AddNewItemSP = GetDummyStackPanelRect(null, nDummyHeight, nDummyWidth);
                    if (spCurrentItems.Children.Count > 0)
                    {
                        
                        spCurrentItems.Children.Insert(0, this.m_AddNewItemSP);
                    }
                    else
                    {
                        spCurrentItems.Children.Add(this.m_AddNewItemSP);
                    }
                    RecomputeCurrentItemsMargins();
                }

                // Animation state is reapplied only when the category name changed, so reselecting
                // the same category does not restart the animations.
                if (m_CurrentCategory != null && !m_CurrentCategory.Name.Equals(sOldCat))
                    this.CurrentCategory_EditingAnimationChange();
            }
            catch(Exception e) { }
        }

        /// <summary>
        /// Builds and caches the panel of rows for pc without showing it; an Id already in the
        /// cache is left as it is. Items are laid out with the editing state and grid width current
        /// at build time.
        /// </summary>
        internal void CreatePaletteCategoriesBackground(PaletteCategory pc)
        {
            try
            {
                StackPanel nsp = null;
                if (m_ItemsDictionary.TryGetValue(pc.Id, out nsp) == false)
                { 
                    nsp = new StackPanel();
                    nsp.Orientation = Orientation.Vertical;
                    m_ItemsDictionary.Add(pc.Id, nsp);
                    for (int k = 0; k < pc.Items.Count; k++)
                    {
                        this.CreateItem(pc.Items[k], nsp);
                    }
                }
              }
            catch (Exception e) { }
        }

        /// <summary>
        /// Shows the resize cursor when the pointer reaches the bottom resize strip.
        /// </summary>
        public void rcResizeBottom_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                m_Resizer.displayResizeCursor(sender);
            }
            catch (Exception ex) { }
        }
        
        /// <summary>
        /// The cursor stays while a resize is running and is reset only when none is.
        /// </summary>
        public void rcResizeBottom_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (!DuringResize)
                {
                    m_Resizer.resetCursor();
                }
            }
            catch (Exception ex) { }
        }
        
        /// <summary>
        /// While resizeWindow runs, DuringResize is true and the window's own resizing is switched
        /// off. Minimize, MinimizeSideBar, the splitter and SizeChanged read that flag. Both
        /// settings are restored afterwards in reverse order.
        /// </summary>
        public void rcResizeBottom_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    DuringResize = true;
                    ResizeMode bkp = ResizeMode;
                    ResizeMode = System.Windows.ResizeMode.NoResize;
                    m_Resizer.resizeWindow(sender);
                    ResizeMode = bkp;
                    DuringResize = false;
                    m_Resizer.resetCursor();
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Preview text is always replaced, but the image changes only when the item has preview
        /// images, so an item without one keeps the previous picture.
        /// </summary>
        public void PaletteItem_MouseEnter(PaletteItem pi )
        {
            if (this.m_SideBar != null)
            {
                this.m_SideBar.PreviewText = pi.PreviewText;
                if (pi.PreviewImages != null && pi.PreviewImages.Count > 0)
                    this.m_SideBar.PreviewImage = this.BitmapUtils.GetImage(pi.PreviewImages[0],this.PaletteData.PreviewResourceDll, true);
            }
        }

        /// <summary>
        /// Commands are sent only when the host exists and the parent window is enabled. The
        /// palette's separator strings are first turned into a space and a semicolon. For example,
        /// with SeparatorCommandArguments "|" and SeparatorCommands "~", "A|1~B" is sent as "A
        /// 1;B".
        /// </summary>
        public void IssueCommand(string command)
        {
            try
            {
                if (m_Palette != null && NativeMethods.IsWindowEnabled(m_hwndParent) == true)
                {
                    if (!String.IsNullOrEmpty(this.PaletteData.SeparatorCommandArguments))
                    {
                        command = command.Replace(this.PaletteData.SeparatorCommandArguments, " ");
                    }
                    if (!String.IsNullOrEmpty(this.PaletteData.SeparatorCommands))
                    {
                        command = command.Replace(this.PaletteData.SeparatorCommands, ";");
                    }

                    m_Palette.IssueCommand(command);
                }
                   
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Applies the same enabled check and separator rewriting as IssueCommand. The input
        /// element count is passed on to the host unchanged.
        /// </summary>
        public void IssueRevitCommand(string command, int noInputElements)
        {
            try
            {
                if (m_Palette != null && NativeMethods.IsWindowEnabled(m_hwndParent) == true)
                {
                    if (!String.IsNullOrEmpty(this.PaletteData.SeparatorCommandArguments))
                    {
                        command = command.Replace(this.PaletteData.SeparatorCommandArguments, " ");
                    }
                    if (!String.IsNullOrEmpty(this.PaletteData.SeparatorCommands))
                    {
                        command = command.Replace(this.PaletteData.SeparatorCommands, ";");
                    }

                    m_Palette.IssueRevitCommand(command, noInputElements);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Sets the state on matching grid item controls in the shown panel and on every matching
        /// item in the current group's data. Controls in cached panels of other categories take the
        /// new state only when they are rebuilt.
        /// </summary>
        public void SetItemState(string id, int nState)
        {
            try
            {
                StackPanel sp = this.ScrollItems.Content as StackPanel;
                if (sp != null)
                {
                    foreach (StackPanel spPanel in sp.Children)
                    {
                        foreach (UIElement ui in spPanel.Children)
                        {
                            PaletteItemCtrl item = ui as PaletteItemCtrl;
                            if (item != null && item.PaletteItem.Id == id)
                            {
                                item.SetItemState(nState);
                            }

                        }
                    }
                }

                foreach (PaletteCategory cat in CurrentCategories)
                {
                    foreach (PaletteItem item in cat.Items)
                    {
                        if (item.Id == id)
                            item.CurrentState = nState;
                    }
                }

               
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Takes keyboard focus on hover and remembers which native window had it, so
        /// Window_MouseLeave can give it back. When the parent is disabled or the host reports a
        /// running command (non-zero), focus is left alone and nothing is remembered.
        /// </summary>
        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            int nCmdActive = 0;
            m_Palette.IsCommandActive(out nCmdActive);
            if (NativeMethods.IsWindowEnabled(HwndParent) == false || nCmdActive != 0)
            {
                m_PreviousFocusedHwnd = new IntPtr(0);
                return;
            }
            
            m_PreviousFocusedHwnd = NativeMethods.GetFocus();
            this.Focus();
        }

        /// <summary>
        /// Focus goes back only if the palette still holds it and a previous window was recorded.
        /// With auto-hide on, the 700 ms timer restarts on every leave, so quick re-entries only
        /// delay the hide.
        /// </summary>
        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (NativeMethods.GetFocus() == m_hWnd)
                {
                    if (m_PreviousFocusedHwnd != new IntPtr(0))
                        NativeMethods.SetFocus(m_PreviousFocusedHwnd);
                }
                
                if (AutoHide)
                {
                    if (m_Timer == null)
                    {
                        m_Timer = new Timer(700);
                        m_Timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
                    }
                    else
                    {
                        m_Timer.Stop();
                    }
                    m_Timer.Start();
                    
                    
                }
                // Leaving with the left button held happens while the user drags an edge, so the
                // column layout is recomputed for the new size.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    RecomputeWindowSize();
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Runs on a timer thread, so the work is invoked on the UI thread. The timer is stopped
        /// first because it would otherwise fire again, and the window minimizes only if the mouse
        /// has not come back.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    if (m_Timer != null)
                    {
                        m_Timer.Stop();
                    }
                    if (IsMouseOver == false)
                    {
                        this.Minimize(true);
                    }
                }
                ));
            }
            catch (Exception ex) { }
        }
        
        /// <summary>
        /// Caches the parent's screen rectangle and recomputes the shared dock offsets. Snapping in
        /// Window_LocationChanged uses whatever was cached by the last call.
        /// </summary>
        public void RecalcParentRect()
        {
            try
            {
                if (HwndParent != new IntPtr(0))
                {
                    NativeMethods.GetWindowRect(HwndParent, out m_ParentRect);
                    GetChildWindows(HwndParent);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// While dragging with docking on, a left edge within 50 of the parent's left dock line
        /// snaps to it. For example, with parent left 100 and offset 10, any Left below 160 becomes
        /// 110. The right side snaps the same way, and the location is saved after every move.
        /// </summary>
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                if (DuringDragMove && HwndParent != new IntPtr(0) && ShouldDock)
                {
                    if (Left < 50 + m_dParentDockOffsetLeft + m_ParentRect.Left)
                    {
                        Left = m_dParentDockOffsetLeft + m_ParentRect.Left;
                    }
                    else if ((m_ParentRect.Right - m_dParentDockOffsetRight - (Left + this.ActualWidth)) < 50)
                    {
                        Left = m_ParentRect.Right - m_dParentDockOffsetRight - this.ActualWidth;
                    }
                }
                SaveLocationInfo();

            }
            catch (Exception ex) { }
        }

        public void ShowPaletteWindow(bool bShow)
        {
            if (m_Palette != null)
            {
                m_Palette.ShowPaletteWindow(bShow, true);
            }
        }

        /// <summary>
        /// Resets both shared offsets to 10, then enumerates the parent's child windows, passing
        /// the parent handle as the callback argument.
        /// </summary>
        public static void GetChildWindows(IntPtr parent)
        {
            try
            {
                m_dParentDockOffsetLeft = 10;
                m_dParentDockOffsetRight = 10;
                NativeMethods.EnumWindowProc childProc = new NativeMethods.EnumWindowProc(EnumWindow);
                NativeMethods.EnumChildWindows(parent, childProc, parent);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Counts only direct children of the parent, whose handle arrives as pointer. Each child
        /// with a right or left alignment bit adds its width to that side's offset, and one with
        /// both bits adds to both. Returning true keeps the enumeration going.
        /// </summary>
        static bool EnumWindow(IntPtr handle, IntPtr pointer)
        {
            try
            {
                if (NativeMethods.GetParent(handle) == pointer)
                {
                    if ((NativeMethods.GetWindowLong(handle, GWL_STYLE) & CBRS_ALIGN_RIGHT) != 0)
                    {
                        // a child window has been retrieved.
                        NativeMethods.RECT r;
                        NativeMethods.GetWindowRect(handle, out r);
                        if ((r.Right - r.Left) > 0)
                            m_dParentDockOffsetRight += (r.Right - r.Left);
                    }
                    if ((NativeMethods.GetWindowLong(handle, GWL_STYLE) & CBRS_ALIGN_LEFT) != 0)
                    {
                        NativeMethods.RECT r;
                        NativeMethods.GetWindowRect(handle, out r);
                        if ((r.Right - r.Left) > 0)
                            m_dParentDockOffsetLeft += (r.Right - r.Left);
                    }
                }
            }
            catch (Exception ex) { }
            return true;
        }

        /// <summary>
        /// Does nothing during a resize. A window within 25 of MinHeight is restored to its saved
        /// height when asked to restore, and any other window is shrunk to MinHeight when asked to
        /// minimize. A restore request for a window that is already tall changes nothing. With a
        /// side bar, the grip is shown only while not minimized.
        /// </summary>
        public void Minimize(bool bMinimize)
        {
            try
            {
                if (DuringResize)
                    return;
                
                if (this.ActualHeight <= this.MinHeight + 25 && !bMinimize)
                {
                    // A saved height that is itself minimal, such as the 0 set in the
                    // constructors, gives a default height of 350.
                    if (m_dBkpHeight <= this.MinHeight + 25)
                        this.Height = 350;   
                    else
                        this.Height = m_dBkpHeight;
                    IsMinimized = bMinimize;
                    if (m_bHasSideBar)
                    {
                        ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;
                    }
                }
                else if (bMinimize)
                {
                    // The height is saved only when going from normal to minimized, or when none
                    // was saved. Minimizing twice therefore keeps the full height instead of the
                    // minimized one.
                    if(IsMinimized == false || m_dBkpHeight == 0)
                        m_dBkpHeight = this.ActualHeight > 0 ? this.ActualHeight : this.Height;
                    this.Height = this.MinHeight;
                    IsMinimized = bMinimize;
                    if (m_bHasSideBar)
                    {
                        ResizeMode = System.Windows.ResizeMode.NoResize;
                    }
                }
            }
            catch (Exception ex) { }
        }
        
        /// <summary>
        /// Applies the saved minimized state, records the window handle, and sizes the width once
        /// layout exists. Then, for side bar palettes, it takes the host's side bar width and
        /// visibility and hooks WndProc. HasLoaded turns true only after all of this.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Minimize(IsMinimized);
            var helper = new WindowInteropHelper(Window.GetWindow(this));
            m_hWnd = helper.Handle;

            CalculateWidth(0, 0, 0);
            if (m_bHasSideBar && m_SideBar != null)
            {
                if (m_Palette.SideBarWidth > 0)
                    m_dSideBarWidth = m_Palette.SideBarWidth;

                MinimizeSideBar(!m_Palette.SideBarVisible);
                // Assigned again after MinimizeSideBar so the host's saved width stands even if
                // the collapse path stored another value.
                if(m_Palette.SideBarWidth > 0)
                    m_dSideBarWidth = m_Palette.SideBarWidth;
                HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
                source.AddHook(WndProc);
            }
            m_bHasLoaded = true;
        }

        /// <summary>
        /// After a move or resize ends, keyboard focus goes back to the parent window. handled is
        /// not set, so the message is still processed normally.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_EXITSIZEMOVE)
            {
                NativeMethods.SetFocus(m_hwndParent);
                
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Saves the position whenever the window is shown or hidden.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try { 
                if (m_Palette != null)
                {
                    SaveLocationInfo();
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Sends the position and side bar state to the host. Status is 1 for shown and 0 for
        /// collapsed, and a collapsed side bar reports its remembered width, not the zero column. A
        /// minimized window reports its saved full height; for example, Top 100 and a saved height
        /// of 400 are stored as bottom 500.
        /// </summary>
        internal void SaveLocationInfo()
        {
            try
            {
                if (m_Palette != null)
                {
                    int nSidebarStatus = 0;
                    int nSidebarWidth = (int)cdRightColumn.ActualWidth;
                    if (m_bHasSideBar)
                    {
                        nSidebarStatus = m_SideBar.IsMinimized ? 0 : 1;
                        if (m_SideBar.IsMinimized)
                        {
                            nSidebarWidth = (int)m_dSideBarWidth;
                        }
                    }
                    double dHeight = IsMinimized ? m_dBkpHeight : this.ActualHeight;
                    m_Palette.SaveLocationInfo((int)Top, (int)(Top + dHeight), (int)Left, (int)(Left + this.ActualWidth), nSidebarWidth, nSidebarStatus);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Splits the window between the items grid (left column) and the side bar (right column)
        /// and resizes the list items to match. It returns early before layout or without a side
        /// bar. Exceptions are ignored.
        /// </summary>
        public void RecomputeWindowSize()
        {
            try
            {
                double dLeftWidth = MainGrid.ActualWidth;
                double dTemp = this.ActualWidth - dLeftWidth;

                if (dLeftWidth <= 0 || m_SideBar == null)
                    return;

                // A visible side bar keeps both columns at least 120 and the window at least 240.
                // Example: window 300 and grid 250 leave 50 for the side bar, so the window grows
                // to 300 + 120 - 50 = 370 and the side bar gets 120.
                if (!m_SideBar.IsMinimized)
                {
                    cdRightColumn.MinWidth = 120;
                    cdLeftColumn.MinWidth = 120;
                    this.MinWidth = 240;
                    if(dTemp < cdRightColumn.MinWidth)
                    {
                        this.Width = this.ActualWidth + cdRightColumn.MinWidth - dTemp;
                        dTemp = cdRightColumn.MinWidth;
                    }
                    
                    cdRightColumn.Width = new GridLength(dTemp, GridUnitType.Star);
                    cdLeftColumn.Width = new GridLength(dLeftWidth);
                    m_SideBar.SetWidth(dTemp);
                    spSideBar.Margin = new Thickness() { Top = spTitle.ActualHeight + 5, Bottom = 0 };
                }
                else
                {
                    if (dLeftWidth < cdLeftColumn.MinWidth)
                        dLeftWidth = cdLeftColumn.MinWidth;
                    // The first call after a collapse still sees the right column's MinWidth of
                    // 120. It stores the side bar width, zeroes the column and shrinks the window
                    // to the grid. Later calls make the grid follow the window width instead.
                    if (cdRightColumn.MinWidth != 0)
                    {
                        this.MinWidth = 120;
                        m_dSideBarWidth = cdRightColumn.ActualWidth;
                        cdRightColumn.MinWidth = 0;
                        cdRightColumn.Width = new GridLength(0);
                        this.Width = dLeftWidth;
                    }
                    else
                    {
                        dLeftWidth = this.ActualWidth;
                        MainGrid.Width = dLeftWidth;
                    }
                    cdLeftColumn.Width = new GridLength(dLeftWidth, GridUnitType.Star);
                }

                if (m_Title != null)
                {
                    m_Title.SetWidth(dLeftWidth);
                }

                gridBkgItems.Width = dLeftWidth - spCategory.ActualWidth;
                // List items are as wide as the grid minus the category column and 20; the add-new
                // control in a pick list follows the same width.
                double dWidthListItem = this.MainGrid.ActualWidth - spCategory.ActualWidth - 20;
                StackPanel spCurrentItems = this.ScrollItems.Content as StackPanel;
                if (spCurrentItems != null)
                {
                    foreach (StackPanel spItem in spCurrentItems.Children)
                    {
                        foreach (UIElement elem in spItem.Children)
                        {
                            if (this.PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                            {
                                if (elem.GetType() == typeof(PaletteListItemCtrl))
                                {
                                    PaletteListItemCtrl litem = elem as PaletteListItemCtrl;
                                    if (litem != null)
                                    {
                                        litem.SetItemWidth(dWidthListItem);
                                    }
                                }else if(elem.GetType() == typeof(NewPaletteItemCtrl))
                                {
                                    NewPaletteItemCtrl litem = elem as NewPaletteItemCtrl;
                                    if (litem != null)
                                    {
                                        litem.SetItemWidth(dWidthListItem);
                                    }
                                }
                            }
                        }
                    }
                }

                double dVerticalScrollBarWidth = 0;
                if (this.ScrollItems.ComputedVerticalScrollBarVisibility != Visibility.Visible)
                {
                    dVerticalScrollBarWidth = 5;
                }


                // The items area gets the list width, 5 more when the scroll bar is hidden, and 15
                // for padding.
                ScrollItems.Width = dWidthListItem + dVerticalScrollBarWidth + 15;
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Acts as a splitter between the item grid and the expanded side bar of pick-list
        /// palettes. It is inactive while resizing, dragging an item or scrolling.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                {
                    if (m_bHasSideBar && !DuringResize && !m_SideBar.IsMinimized && !DuringScrollItems)
                    {
                        
                        if (m_bDuringDragMoveItem)
                            return;
                        Point p = e.GetPosition(this);
                        // The splitter band is 10 either side of the title bar's right edge, from
                        // 5 below the title to 10 above the window bottom.
                        double dXLeftLimit = this.spTitle.ActualWidth + 10;
                        double dXLeftMomentLimit = this.spTitle.ActualWidth - 10;
                        double dYTopLimit = spTitle.ActualHeight + 5;
                        double dYBottomLimit = this.ActualHeight - 10;
                        
                        if (p.X > dXLeftMomentLimit && p.X < dXLeftLimit && p.Y > dYTopLimit && p.Y < dYBottomLimit)
                        {
                            this.Cursor = Cursors.SizeWE;
                        }
                        else if (this.Cursor == Cursors.SizeWE && e.LeftButton != MouseButtonState.Pressed)
                        {
                            this.Cursor = Cursors.Arrow;
                        }
                        
                        // Each mouse move with the button held applies one step. The boundary
                        // moves only if the left column stays more than 15 above its minimum and
                        // the side bar more than 5 above its minimum; otherwise the cursor reverts
                        // and the drag ends.
                        if (e.LeftButton == MouseButtonState.Pressed && this.Cursor == Cursors.SizeWE)
                        {
                            DuringResize = true;
                            ResizeMode bkp = ResizeMode;
                            ResizeMode = System.Windows.ResizeMode.NoResize;
                            if (p.X > cdLeftColumn.MinWidth + 15 && this.ActualWidth - p.X - 5 > cdRightColumn.MinWidth)
                            {
                                MainGrid.Width = p.X;
                                cdLeftColumn.Width = new GridLength(p.X);
                                RecomputeWindowSize();
                            }
                            else
                            {
                                this.Cursor = Cursors.Arrow;
                            }
                            ResizeMode = bkp;
                            DuringResize = false;
                        } 
                        
                    }
                }
               

            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Does nothing during a resize. Expanding restores the right column at the remembered
        /// width, widens the window by that width and recomputes the split. Collapsing only tells
        /// the side bar and its button, and the next RecomputeWindowSize call sizes the columns.
        /// </summary>
        public void MinimizeSideBar(bool bMinimize)
        {
            if (DuringResize)
                return;
            m_SideBar.Minimize(bMinimize);
            m_HideButton.UpdateMinimizeButton();
            if (!bMinimize)
            {
                m_SideBar.Visibility = Visibility.Visible;
                cdRightColumn.MinWidth = 120;
                cdRightColumn.Width = new GridLength(m_dSideBarWidth, GridUnitType.Star);
                cdLeftColumn.Width = new GridLength(MainGrid.ActualWidth, GridUnitType.Star);
                if (MainGrid.Width > 0)
                {
                    this.Width = MainGrid.Width + m_dSideBarWidth;
                }
                else
                {
                    this.Width = MainGrid.ActualWidth + m_dSideBarWidth;
                }
                
                RecomputeWindowSize();
            }
        }

        /// <summary>
        /// Chooses the favorites icon, tooltip and click action for a list item.
        /// FavoritesCategoryId is used as an index into CurrentCategories, and a negative value
        /// turns the feature off, leaving img null. Items are matched by Command text, not by
        /// object.
        /// </summary>
        public void GetPaletteListItemMouseOverData(PaletteListItemCtrl pListItem, ref ToolTip favToolTip, out ImageBrush img)
        {
            if (favToolTip == null)
                favToolTip = new ToolTip();
            img = null;
            if (m_PaletteData.FavoritesCategoryId < 0)
                return;

            int nCategoryIndex = -1;
            int nIndex = 0;
            string sPromptMessage = "";
            
            for (nIndex = 0; nIndex < this.CurrentCategories.Count; nIndex++)
            {
                if (m_CurrentCategory == this.CurrentCategories[nIndex])
                {
                    nCategoryIndex = nIndex;
                    break;
                }

            }
            // In the favorites category itself every item offers removal. Elsewhere, an item whose
            // command is already a favorite offers removal and any other item offers adding. The
            // English strings are only fallbacks for the prompt lookup.
            if (nCategoryIndex == m_PaletteData.FavoritesCategoryId)
            {
                pListItem.ListItemType = PaletteListItemCtrl.ItemType.InFavorites;
                sPromptMessage = "";
                Translations.ReadPrompt(m_sPromptsXML, "UXPalette_2", "Remove from favorites", ref sPromptMessage);
                favToolTip.Content = sPromptMessage;
                img = new ImageBrush(BitmapUtils.GetImageFromAppResources("Remove.png"));
            }
            else
            {
                bool bAlreadyExists = false;
                for (nIndex = 0; nIndex < this.CurrentCategories[m_PaletteData.FavoritesCategoryId].Items.Count; nIndex++)
                {
                    if (this.CurrentCategories[m_PaletteData.FavoritesCategoryId].Items[nIndex].Command == pListItem.PaletteItem.Command)
                    {
                        bAlreadyExists = true;
                        break;
                    }
                }

                if (bAlreadyExists)
                {
                    sPromptMessage = "";
                    Translations.ReadPrompt(m_sPromptsXML, "UXPalette_2", "Remove from favorites", ref sPromptMessage);
                    favToolTip.Content = sPromptMessage;
                    pListItem.ListItemType = PaletteListItemCtrl.ItemType.Remove;
                    img = new ImageBrush(BitmapUtils.GetImageFromAppResources("FavoriteOn.png"));
                }
                else
                {
                    sPromptMessage = "";
                    Translations.ReadPrompt(m_sPromptsXML, "UXPalette_1", "Add to favorites", ref sPromptMessage);
                    favToolTip.Content = sPromptMessage;
                    pListItem.ListItemType = PaletteListItemCtrl.ItemType.Add;
                    img = new ImageBrush(BitmapUtils.GetImageFromAppResources("FavoriteOff.png"));
                }
            }
        }

        
        /// <summary>
        /// Updates the favorites category in response to the icon click prepared by
        /// GetPaletteListItemMouseOverData. Removal first tries the same object and then the first
        /// item with the same Command. Adding puts the same PaletteItem object into the favorites
        /// list, so both categories share it.
        /// </summary>
        public void OnPaletteListItem_ImageClick(PaletteListItemCtrl pListItem)
        {
            try
            {
                PaletteItem pItem = pListItem.PaletteItem;
                if (pListItem.ListItemType == PaletteListItemCtrl.ItemType.InFavorites ||
                        pListItem.ListItemType == PaletteListItemCtrl.ItemType.Remove)
                {
                    if (this.CurrentCategories[m_PaletteData.FavoritesCategoryId].Items.Remove(pItem) == false)
                    {
                        PaletteItem toBeDeletedItem = null;
                        for (int nPos = 0; nPos < this.CurrentCategories[m_PaletteData.FavoritesCategoryId].Items.Count; nPos++)
                        {
                            if (this.CurrentCategories[m_PaletteData.FavoritesCategoryId].Items[nPos].Command == pListItem.PaletteItem.Command)
                            {
                                toBeDeletedItem = this.CurrentCategories[m_PaletteData.FavoritesCategoryId].Items[nPos];
                                break;
                            }
                        }
                        if (toBeDeletedItem != null)
                            this.CurrentCategories[m_PaletteData.FavoritesCategoryId].Items.Remove(toBeDeletedItem);
                    }
                }
                else if (pListItem.ListItemType == PaletteListItemCtrl.ItemType.Add)
                {
                    this.CurrentCategories[m_PaletteData.FavoritesCategoryId].Items.Add(pItem);
                }

                // The cached favorites panel is dropped and rebuilt in the background, and the
                // display is refreshed only when favorites is the category being shown. The
                // palette is saved last.
                m_ItemsDictionary.Remove(m_PaletteData.FavoritesCategoryId.ToString());
                CreatePaletteCategoriesBackground(this.CurrentCategories[m_PaletteData.FavoritesCategoryId]);
                int nCategoryIndex = -1;
                int nIndex = 0;
                for (nIndex = 0; nIndex < this.CurrentCategories.Count; nIndex++)
                {
                    if (m_CurrentCategory == this.CurrentCategories[nIndex])
                    {
                        nCategoryIndex = nIndex;
                        break;
                    }

                }
                if (nCategoryIndex == m_PaletteData.FavoritesCategoryId)
                {
                    SetCurrentPaletteCategory(this.CurrentCategories[m_PaletteData.FavoritesCategoryId]);
                }
                m_PaletteData.Serialize(m_strUserPath + System.IO.Path.DirectorySeparatorChar + m_strPaletteName + ".xml");
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Reapplies the settings file to this window. It ends editing, reloads settings, refreshes
        /// colours, title, side bar, category buttons and items, rebuilds everything when the grid
        /// column count changed, and adjusts the width for changed item or category sizes.
        /// Exceptions are ignored.
        /// </summary>
        public void UpdateAccordingToDefaultSettings()
        {
            try
            {
                ItemEditing = false;
                CategoryEditing = false;
                m_GeneralSettings.Deserialize(this.SettingsFilePath);
                double dItemWidth = 0;
                double dCategoryWidth = 0;
                rcBkgItemsColor.Opacity = m_GeneralSettings.Opacity;
                rcBkgItemsImage.Opacity = m_GeneralSettings.Opacity;
                SolidColorBrush b = new SolidColorBrush();
                b.Color = (Color)ColorConverter.ConvertFromString(m_GeneralSettings.BkgColor);
                rcBkgItemsColor.Fill = b;
                m_Title.UpdateAccordingToDefaultSettings();
                if (m_bHasSideBar)
                    m_SideBar.UpdateAccordingToDefaultSettings();
               
                    // ActualWidth comes from the last layout pass, so the category width and the
                    // item width taken here are the sizes from before the new settings.
                    // Separators, row enders and dummies are not used for the item width.
                    foreach (UIElement ui in spCategory.Children)
                    {
                        if (ui.GetType() != typeof(PaletteCategoryCtrl))
                            continue;
                        PaletteCategoryCtrl cat = ui as PaletteCategoryCtrl;
                        if (cat != null)
                        {
                            cat.UpdateAccordingToDefaultSettings();
                            dCategoryWidth = cat.ActualWidth;
                        }
                    }
                    StackPanel spCurrentItems = this.ScrollItems.Content as StackPanel;
                    if (spCurrentItems != null)
                    {
                        foreach (StackPanel spItem in spCurrentItems.Children)
                        {
                            foreach (UIElement ui in spItem.Children)
                            {
                                if (this.PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                                {
                                    PaletteListItemCtrl pitem = ui as PaletteListItemCtrl;
                                    if(pitem!=null)
                                        pitem.UpdateAccordingToDefaultSettings();
                                }
                                else
                                {
                                    PaletteItemCtrl item = ui as PaletteItemCtrl;
                                    if (item != null)
                                    {
                                        if (!item.PaletteItem.IsRowEnder && !item.PaletteItem.IsDummy && !item.PaletteItem.AddSeparator)
                                            dItemWidth = item.ActualWidth;
                                        item.UpdateAccordingToDefaultSettings();
                                    }
                                }

                            }
                        }
                    }
                    

                
                bool bResetPaletteItemsNumber = false;
               
                // A new column count in a grid-style palette invalidates every row, so buttons and
                // cache are rebuilt. The current category is shown again at the end, after the
                // width is adjusted.
                if (m_PaletteData.PaletteDisplayStyle != (int)PaletteDisplayStyle.PickList && m_nNumberOfItemColumns != m_GeneralSettings.PaletteItemColumns)
                {
                    bResetPaletteItemsNumber = true;
                    spCategory.Children.Clear();
                    this.ScrollItems.Content = null;
                    m_ItemsDictionary.Clear();
                    for (int k = 0; k < this.CurrentCategories.Count; k++)
                    {
                        this.CreateCategory(this.CurrentCategories[k], k);
                    }
                }

                double dOffset = 0.0;
                double dWidthOffset = 0;
                double dAdditionalWidthOffset = 0;
                if (m_PaletteData.PaletteDisplayStyle != (int)PaletteDisplayStyle.PickList)
                {
                    if (dItemWidth > 0)
                    {
                        if (m_nNumberOfItemColumns != m_GeneralSettings.PaletteItemColumns)
                        {
                            // Example: items 60 wide, columns going from 2 to 3, width unchanged:
                            // (60 + 5) × 1 = 65. Since that is not 0, 2 is moved into the extra
                            // offset, leaving 63, and a hidden scroll bar lowers it to 58.
                            // CalculateWidth(58, 0, 2) follows.
                            dOffset += (dItemWidth + 5) * (m_GeneralSettings.PaletteItemColumns - m_nNumberOfItemColumns);
                        }
                        if (dItemWidth != m_GeneralSettings.PaletteItemWidth)
                        {
                            dOffset += ((m_GeneralSettings.PaletteItemWidth - dItemWidth) * m_GeneralSettings.PaletteItemColumns);
                        }
                        if (dOffset != 0)
                        {
                            dAdditionalWidthOffset = 2;
                            dOffset -= dAdditionalWidthOffset;
                        }
                        if (this.ScrollItems.ComputedVerticalScrollBarVisibility != Visibility.Visible)
                        {
                            dOffset -= 5;
                        }
                    }
                }
                // A category column that changed from, say, 80 to 100 widens the window by 20
                // through dWidthOffset.
                if (dCategoryWidth !=
                            m_GeneralSettings.PaletteCategoryWidth && dCategoryWidth > 0)
                {

                    dWidthOffset += (m_GeneralSettings.PaletteCategoryWidth - dCategoryWidth);
                }
                if (dOffset != 0 || dWidthOffset != 0)
                {
                    this.CalculateWidth(dOffset, dWidthOffset, dAdditionalWidthOffset);
                    if (m_bHasSideBar)
                        this.RecomputeWindowSize();
                }

                if (bResetPaletteItemsNumber)
                    SetCurrentPaletteCategory(m_CurrentCategory);

                m_nNumberOfItemColumns = m_GeneralSettings.PaletteItemColumns;
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Matches the timer Elapsed signature; item editing starts only when the palette data
        /// allows editing.
        /// </summary>
        public void StartPaletteItemAnimation(object sender, ElapsedEventArgs e)
        {
            if (m_PaletteData.AllowEditing == true)
            {
                this.ItemEditing = true;
            }
        }

        /// <summary>
        /// Same as StartPaletteItemAnimation, but starts category editing.
        /// </summary>
        public void StartPaletteCategoryAnimation(object sender, ElapsedEventArgs e)
        {
            if (m_PaletteData.AllowEditing == true)
            {
                this.CategoryEditing = true;
            }
        }

        /// <summary>
        /// Brings animations and add-new placeholders in line with the two editing flags. Both
        /// ScrollItems and ScrollCategories must hold StackPanels here.
        /// </summary>
        private void CurrentCategory_EditingAnimationChange()
        {
            double dHeight = 0, dWidth = 0;
            StackPanel spItemsContent = this.ScrollItems.Content as StackPanel;
            // Default placeholder size: 70% of the item height and the full row width; pick lists
            // take the size of the last list item instead.
            dHeight = m_GeneralSettings.PaletteItemHeight * 0.7;
            dWidth = m_GeneralSettings.PaletteItemWidth * m_GeneralSettings.PaletteItemColumns + 5 * (m_GeneralSettings.PaletteItemColumns - 1);
            foreach (StackPanel stackpanel in spItemsContent.Children)
            {
                foreach (UIElement ui in stackpanel.Children)
                {
                    if (this.PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                    {
                        PaletteListItemCtrl litem = ui as PaletteListItemCtrl;
                        if (litem != null)
                        {
                            dHeight = litem.ActualHeight;
                            dWidth = litem.ActualWidth;
                            if (this.ItemEditing)
                                litem.StartItemAnimation();
                            else
                                litem.StopItemAnimation();
                        }
                    }
                    else
                    {
                        PaletteItemCtrl pitem = ui as PaletteItemCtrl;
                        if (pitem != null)
                        {
                            if (this.ItemEditing)
                                pitem.StartItemAnimation();
                            else
                                pitem.StopItemAnimation();
                        }
                    }
                        
                }
            }

            // The add-new item row is inserted at index 0 when item editing starts and removed
            // when it ends; an existing row is left alone.
            if (this.m_AddNewItemSP == null && this.ItemEditing)
            {
                this.m_AddNewItemSP = this.GetDummyStackPanelRect(null, dHeight, dWidth);
                spItemsContent.Children.Insert(0, this.m_AddNewItemSP);
                RecomputeCurrentItemsMargins();
            }
            else if (this.m_AddNewItemSP != null && !this.ItemEditing)
            {
                spItemsContent.Children.Remove(this.m_AddNewItemSP);
                this.m_AddNewItemSP = null;
            }

            spItemsContent = this.ScrollCategories.Content as StackPanel;
            if (this.m_AddNewCategorySP != null && !this.CategoryEditing)
            {
                spItemsContent.Children.Remove(this.m_AddNewCategorySP);
                this.m_AddNewCategorySP = null;
            }
            foreach (UIElement ui in spItemsContent.Children)
            {
                if (ui.GetType() != typeof(PaletteCategoryCtrl))
                    continue;
                PaletteCategoryCtrl cat = ui as PaletteCategoryCtrl;
                if (cat != null)
                {
                    dHeight = cat.ActualHeight;
                    dWidth = cat.ActualWidth;
                    if (this.CategoryEditing)
                        cat.StartItemAnimation();
                    else
                        cat.StopItemAnimation();
                }
            }
            // The add-new category placeholder copies the last category button's size and margin
            // and is flagged as a category, so it creates a category when used.
            if (this.m_AddNewCategorySP == null && this.CategoryEditing)
            {
                this.m_AddNewCategorySP = this.GetDummyStackPanelRect(null, dHeight, dWidth);

                foreach (NewPaletteItemCtrl elem in m_AddNewCategorySP.Children)
                {
                    elem.Margin = new Thickness(0, 4, 5, 6);
                    elem.IsCategory = true;
                }
                spItemsContent.Children.Insert(0, this.m_AddNewCategorySP);
            }
            

        }

        /// <summary>
        /// Removes one dummy item from the current category's data: the first one whose index
        /// differs from posCurrentDummy, or the first one at all when it is negative. For example,
        /// dummies at 2 and 5 with posCurrentDummy 2 remove the one at 5. The palette is saved
        /// afterwards.
        /// </summary>
        private void DeleteDataDummy(int posCurrentDummy)
        {
            int nPos = 0;
            foreach (PaletteItem pitem in m_CurrentCategory.Items)
            {
                if (pitem.IsDummy)
                {
                    if (posCurrentDummy < 0 || (posCurrentDummy >= 0 && nPos != posCurrentDummy))
                    {
                        m_CurrentCategory.Items.RemoveAt(nPos);
                        break;
                    }
                }
                nPos++;
            }
            SavePaletteDataVals();
        }

        /// <summary>
        /// Takes the row holding the dragged separator out of the panel and reinserts it before the
        /// row holding picCurrentItem, or after it when bMoveBottom is set.
        /// </summary>
        private void MoveSeparator(PaletteItemCtrl picCurrentItem, PaletteItemCtrl pic, bool bMoveBottom)
        {
            try
            {
                StackPanel spLevel1 = this.ScrollItems.Content as StackPanel;
                StackPanel spSeparator = null;
                foreach (StackPanel item in spLevel1.Children)
                {
                    if (item.Children.Contains(pic))
                    {
                        spSeparator = item;
                        spLevel1.Children.Remove(item);
                        break;
                    }
                }


                int nPos = 0;
                foreach (StackPanel item in spLevel1.Children)
                {
                    if (item.Children.Contains(picCurrentItem))
                    {
                        if (bMoveBottom)
                        {
                            spLevel1.Children.Insert(nPos + 1, spSeparator);
                        }
                        else
                        {
                            spLevel1.Children.Insert(nPos, spSeparator);
                        }
                        break;
                    }
                    nPos++;
                }
               
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Closes a gap in rows spStartPos through spEndPos by pulling the first item of each next
        /// row up into the row before it. Rows that begin with a separator are skipped, and a next
        /// row left empty is removed. Returns true when any item moved.
        /// </summary>
        private bool RearrangeItems(int spStartPos, int spEndPos)
        {
            bool bRetVal = false;
            try
            {
                StackPanel spLevel1 = this.ScrollItems.Content as StackPanel;
                if (spStartPos == -1 || spEndPos == -1)
                    return bRetVal;
                int posStart = spStartPos, posEnd = spEndPos;
                int pos = 0;


                PaletteItemCtrl pStoredPic = null;
                StackPanel spItem = null;
                for (; spStartPos <= spEndPos; spStartPos++)
                {
                    pos = 0;
                    foreach (StackPanel sp in spLevel1.Children)
                    {
                        if (pos == spStartPos)
                        {
                            // Example with 3 columns and rows [A,B] [C,D,E] [F]: C moves up to
                            // make [A,B,C] [D,E]. Then F moves up to make [D,E,F], and the emptied
                            // row is removed.
                            if (pos + 1 >= spLevel1.Children.Count || spLevel1.Children[pos + 1].GetType() != typeof(StackPanel))
                                break;
                            if (sp.Children.Count > 0)
                            {
                                PaletteItemCtrl pp = sp.Children[0] as PaletteItemCtrl;
                                if (pp != null && pp.PaletteItem.AddSeparator)
                                {
                                    pos++;
                                    continue;
                                }
                            }
                            spItem = spLevel1.Children[pos + 1] as StackPanel;
                            if (spItem.Children.Count == 0)
                            {
                                spLevel1.Children.RemoveAt(pos + 1);
                                if (pos + 1 < spLevel1.Children.Count)
                                {
                                    spItem = spLevel1.Children[pos + 1] as StackPanel;
                                }
                                if (spItem != null && spItem.Children.Count == 0)
                                {
                                    spEndPos--;
                                    pos += 2;
                                    break;
                                }
                            }
                            pStoredPic = spItem.Children[0] as PaletteItemCtrl;
                            if (pStoredPic == null || pStoredPic.PaletteItem.AddSeparator)
                                break;
                            spItem.Children.RemoveAt(0);

                            sp.Children.Add(pStoredPic);
                            bRetVal = true;
                            if (spItem.Children.Count == 0)
                            {
                                spEndPos--;
                                
                                spLevel1.Children.RemoveAt(pos + 1);
                                
                            }
                            break;
                            
                        }
                        pos++;

                    }
                }
                // Using the original end index, a last row holding more than the column count
                // moves its last item into a new row. An empty row is inserted after that new row,
                // matching the layout CreateItem produces.
                spStartPos = posStart;
                spEndPos = posEnd;
                if (spLevel1.Children.Count <= spEndPos)
                    return bRetVal;
                
               StackPanel spEnd = spLevel1.Children[spEndPos] as StackPanel;
               if (spEnd != null && spEnd.Children.Count > m_GeneralSettings.PaletteItemColumns)
                {
                    pStoredPic = spEnd.Children[spEnd.Children.Count - 1] as PaletteItemCtrl;
                    if (pStoredPic == null || pStoredPic.PaletteItem.AddSeparator)
                        return bRetVal;
                    StackPanel spTemp = new StackPanel();
                    spTemp.Orientation = Orientation.Horizontal;
                    StackPanel spTemp2 = new StackPanel();
                    spTemp2.Orientation = Orientation.Horizontal;
                    spTemp.Children.Add(pStoredPic);

                    if (spLevel1.Children.Count > spEndPos + 1)
                    {
                        spLevel1.Children.Insert(spEndPos + 1, spTemp2);
                        spLevel1.Children.Insert(spEndPos + 1, spTemp);
                    }
                    else
                    {
                        spLevel1.Children.Add(spTemp2);
                        spLevel1.Children.Add(spTemp);
                    }
                }
                RecomputeCurrentItemsMargins();
            }
            catch (Exception ex) { }

            return bRetVal;
        }

        /// <summary>
        /// Removes every dummy item control from the shown rows. It reports the row index and the
        /// 1-based position in that row of the last dummy removed, plus that row panel. The section
        /// end is the row before the first separator found after a dummy, or -1 if none is found.
        /// Every value is -1 or null when there is no dummy.
        /// </summary>
        private void DeleteVisualDummy(out int spCurrentPos, out int spStartPos, out int spEndPos, out StackPanel spDummy)
        {
            spStartPos = -1;
            spEndPos = -1;
            spCurrentPos = -1;
            spDummy = null;
            try
            {
                StackPanel spLevel1 = this.ScrollItems.Content as StackPanel;

                int pos = 0, posInner = 0;
                bool bStopSearch = false;

                bool bLoop = true;
                // Each removal restarts the scan, so later dummies are found even though a row's
                // children changed.
                while (bLoop)
                {
                    pos = 0;
                    bLoop = false;
                    foreach (StackPanel sp in spLevel1.Children)
                    {

                        posInner = 0;
                        foreach (UIElement item in sp.Children)
                        {
                            if (item.GetType() != typeof(PaletteItemCtrl))
                                continue;

                            posInner++;

                            PaletteItemCtrl pic = item as PaletteItemCtrl;
                            if (pic != null)
                            {
                                if (pic.PaletteItem.IsDummy)
                                {
                                    spDummy = sp;
                                    sp.Children.Remove(item);
                                    spCurrentPos = posInner;
                                    spStartPos = pos;
                                    bLoop = true;
                                    break;
                                }
                                else
                                {
                                    if (spStartPos > -1)
                                    {
                                        if (pic.PaletteItem.AddSeparator)
                                        {
                                            spEndPos = pos;
                                            if (pic.PaletteItem.AddSeparator || spEndPos > spStartPos)
                                            {

                                                spEndPos = spEndPos - 1;
                                            }
                                            bStopSearch = true;
                                        }
                                    }
                                }

                            }
                        }
                        if (bStopSearch)
                        {
                            bLoop = false;
                            break;
                        }
                        pos++;
                    }
                } 
            }
            catch (Exception ex) { }
        }


        /// <summary>
        /// Moves the visual dummy next to picCurrentItem. On a stopped move, the dragged control
        /// takes the removed dummy's slot. Otherwise the gap left by the old dummy is closed and a
        /// new dummy control for the dummy item is inserted at the target. Items then cascade into
        /// later rows until one has room.
        /// </summary>
        private void RefreshPaletteItems(PaletteItemCtrl picCurrentItem, PaletteItem dummy, bool bInsertRight, bool bMovingStopped)
        {
            StackPanel spLevel1 = this.ScrollItems.Content as StackPanel;
            int pos = 0, posInner = 0;
            bool bStopSearch = false;
            int posStart = -1, posEnd = -1;
            int posCurrent = -1;
            StackPanel spDummy = null;
            DeleteVisualDummy(out posCurrent, out posStart, out posEnd, out spDummy);

            if (bMovingStopped == true && spDummy != null)
            {
                StackPanel spCurrent = null;
                // posCurrent is 1-based, so the dragged control goes to that index minus one in
                // the dummy's old row, or to the row's end when the row is shorter.
                int nNewPos = posCurrent - 1;
                foreach (StackPanel sp in spLevel1.Children)
                {
                    if (sp.Children.IndexOf(picCurrentItem) > -1)
                    {
                        spCurrent = sp;
                        break;
                    }
                }
                if (nNewPos >= 0 && spCurrent.Children.IndexOf(picCurrentItem) > -1)
                {
                    spCurrent.Children.Remove(picCurrentItem);

                    if (spDummy.Children.Count > nNewPos)
                    {
                        spDummy.Children.Insert(nNewPos, picCurrentItem);
                    }
                    else
                    {
                        spDummy.Children.Add(picCurrentItem);
                    }
                }
                return;
            }

            if (spDummy != null)
                RearrangeItems(posStart, posEnd);

            posStart = -1;
            posEnd = -1;
            posCurrent = -1;
            pos = 0;
            posInner = 0;
            bStopSearch = false;
            // Finds the target's row and 1-based position, and the section end: the row before the
            // next separator, or the row count when there is none.
            foreach (StackPanel sp in spLevel1.Children)
            {
                posInner = 0;
                foreach (UIElement item in sp.Children)
                {
                    if (item.GetType() != typeof(PaletteItemCtrl))
                        continue;

                    posInner++;

                    PaletteItemCtrl pic = item as PaletteItemCtrl;
                    if (pic != null)
                    {
                        if (pic == picCurrentItem)
                        {
                            posCurrent = posInner;
                            posStart = pos;
                        }
                        if (posStart > -1)
                        {
                            if (pic.PaletteItem.AddSeparator)
                            {
                                posEnd = pos;
                                if (pic.PaletteItem.AddSeparator || posEnd > posStart)
                                {
                                    posEnd--;
                                }
                                bStopSearch = true;
                            }
                        }
                    }
                }
                if (bStopSearch)
                    break;
                pos++;
            }

            if(posEnd == -1)
                posEnd = pos;

            // Insertion index in the row: the position minus one, plus one for a right-side drop
            // unless that passes the last column. For example, B in position 2 with a right drop
            // gives index 2.
            int posCurrentPlusOne = posCurrent - 1;
            if (bInsertRight && posCurrentPlusOne < this.GeneralSettings.PaletteItemColumns - 1)
                posCurrentPlusOne++;
           

            if (dummy == null)
                return;
            
            PaletteItemCtrl pItem = new PaletteItemCtrl(dummy, this);
            
            // Example with 3 columns: inserting into [A,B,C] gives four items, so C is taken off
            // the end and carried to the next row at index 0. The cascade stops at a row with
            // room, an empty row, or an overflow item that is a separator or dummy.
            for (; posStart <= posEnd; posStart++)
            {
                StackPanel spItem = null;
                pos = 0;
                foreach (StackPanel sp in spLevel1.Children)
                {
                    if (pos == posStart)
                    {
                        spItem = sp;
                        if (spItem.Children.Count == 0)
                            break;

                        if (pItem != null)
                            spItem.Children.Insert(posCurrentPlusOne, pItem);
                        pItem = null;

                        if (spItem.Children.Count <= this.GeneralSettings.PaletteItemColumns)
                        {
                            posStart = posEnd;
                            break;
                        }

                        pItem = spItem.Children[spItem.Children.Count - 1] as PaletteItemCtrl;

                        if (pItem == null || pItem.PaletteItem.AddSeparator)
                        {
                            posStart = posEnd;
                            break;
                        }
                
                        spItem.Children.RemoveAt(spItem.Children.Count - 1);
                        if (pItem.PaletteItem.IsDummy ||pItem.PaletteItem.AddSeparator)
                        {
                            posStart = posEnd;
                        }

                        posCurrentPlusOne = 0;
                        break;
                    }
                    pos++;
                }
                
            }
            // An item still carried past the section end gets a new row after it, followed by an
            // empty row.
            if (pItem != null)
            {
                StackPanel spTemp = new StackPanel();
                spTemp.Orientation = Orientation.Horizontal;
                StackPanel spTemp2 = new StackPanel();
                spTemp2.Orientation = Orientation.Horizontal;
                spTemp.Children.Add(pItem);
                if (spLevel1.Children.Count > posEnd + 1)
                {
                    spLevel1.Children.Insert(posEnd + 1, spTemp2);
                    spLevel1.Children.Insert(posEnd + 1, spTemp);
                }
                else
                {
                    spLevel1.Children.Add(spTemp2);
                    spLevel1.Children.Add(spTemp);
                }
                
            }
        }

        /// <summary>
        /// Handles each step of dragging a grid item. Over a category button, the item moves to
        /// that category. When the drag starts, the item moves to the end of the list. While
        /// moving, a dummy item marks the drop point in data and rows. When it stops, the dummy's
        /// index becomes the item's new place. Exceptions are ignored.
        /// </summary>
        public void MoveItemChanged(PaletteItemCtrl ctrl, bool bMovingStopped, bool bMovingJustStarted)
        {
            try
            {
                StackPanel spLevel1 = this.ScrollItems.Content as StackPanel;

                PaletteItemCtrl pCurrentItem = null;
                bool bRightSideInsert = false, bOutsideOfItems = false;
                PaletteCategoryCtrl currentSelectedCategory = null;
                bool bCurrentItemIsInFavorites = false, bCurrentSelCategoryIsFavorites = false;
                bool bRes = false;
                // Highlights the category button under the mouse; it is found only while moving,
                // never on the stopping call.
                MoveItem_GetCategoryData(bMovingStopped, out currentSelectedCategory, out bCurrentItemIsInFavorites, out bCurrentSelCategoryIsFavorites);
                if (currentSelectedCategory != null)
                {

                    bRes = false;
                    PaletteItemCtrl pMovedItem = null;
                    // The dragged control is found by its PaletteItem object, and the matching
                    // item is removed from the current category's data and saved.
                    foreach (StackPanel sp in spLevel1.Children)
                    {
                        foreach (UIElement items in sp.Children)
                        {
                            PaletteItemCtrl item = items as PaletteItemCtrl;

                            if (item != null)
                            {
                                if (!item.PaletteItem.IsDummy && item.PaletteItem == ctrl.PaletteItem)
                                {
                                    pMovedItem = item;
                                    sp.Children.Remove(items);
                                    m_CurrentCategory.Items.Remove(ctrl.PaletteItem);
                                    SavePaletteDataVals();
                                    bRes = true;
                                    break;
                                }
                            }
                        }
                        if (bRes)
                            break;
                    }

                    // Old dummies are cleared from the rows and the data, and the gap closed,
                    // before switching to the target category.
                    int posStart = -1, posEnd = -1;
                    int posCurrent = -1;
                    StackPanel spDummy = null;
                    DeleteVisualDummy(out posCurrent, out posStart, out posEnd, out spDummy);
                    DeleteDataDummy(-1);
                    if (spDummy != null)
                        RearrangeItems(posStart, posEnd);
                    SetCurrentPaletteCategory(currentSelectedCategory.Category);
                    spLevel1 = this.ScrollItems.Content as StackPanel;
                    // The item goes to the end of the last row of the target category. A panel
                    // with fewer than 2 rows gets a new row first, which keeps it away from the
                    // add-new row at index 0.
                    if (pMovedItem != null)
                    {
                        StackPanel spCurrent = null;
                        foreach (StackPanel sp in spLevel1.Children)
                        {
                            spCurrent = sp;
                        }
                        if (spLevel1.Children.Count < 2)
                            spCurrent = AddNewStackPanelForItems(spLevel1);

                        if (spCurrent != null)
                        {
                            spCurrent.Children.Add(pMovedItem);
                            if (!m_CurrentCategory.Items.Contains(pMovedItem.PaletteItem))
                                m_CurrentCategory.Items.Add(pMovedItem.PaletteItem);
                            SavePaletteDataVals();
                        }
                       
                    }

                    CurrentCategory_EditingAnimationChange();

                    m_CurrentPic = pCurrentItem;
                    m_bCurrentInsertRight = bRightSideInsert;
                    return;

                }

                // Hit test: finds the row under the mouse, then the item in it. A point from half
                // an item left of an item to its middle is a left drop on it; from its middle to
                // half an item past it is a right drop.
                foreach (StackPanel sp in spLevel1.Children)
                {
                    Point mousePosInner = System.Windows.Input.Mouse.GetPosition(sp);

                    if (mousePosInner.Y > 0 && mousePosInner.Y < sp.ActualHeight)
                    {
                        foreach (UIElement items in sp.Children)
                        {
                            if (items.GetType() != typeof(PaletteItemCtrl))
                                continue;
                            PaletteItemCtrl item = items as PaletteItemCtrl;
                            
                            mousePosInner = System.Windows.Input.Mouse.GetPosition(item);

                            if (mousePosInner.Y > 0 && mousePosInner.Y < item.ActualHeight)
                            {
                                // A dragged separator compares only the vertical half: the lower
                                // half targets the row's last item and places the separator after
                                // the row, the upper half targets the first item.
                                if (ctrl.PaletteItem.AddSeparator == true)
                                {
                                    if (mousePosInner.Y > item.ActualHeight / 2)
                                    {
                                        bOutsideOfItems = true;
                                        pCurrentItem = sp.Children[sp.Children.Count - 1] as PaletteItemCtrl ;
                                    }
                                    else
                                    {
                                        pCurrentItem = sp.Children[0] as PaletteItemCtrl;
                                    } 
                                    bRes = true;
                                    break;
                                }

                                if (mousePosInner.X >= item.ActualWidth / 2 && mousePosInner.X < 1.5 * item.ActualWidth)
                                {
                                    pCurrentItem = item;
                                    bRightSideInsert = true;
                                    bRes = true;
                                    break;
                                }
                                else if (mousePosInner.X >= -item.ActualWidth / 2 && mousePosInner.X < item.ActualWidth / 2)
                                {
                                    pCurrentItem = item;
                                    bRightSideInsert = false;
                                    bRes = true;
                                    break;
                                }
                            }
                        }
                        if (bRes)
                        {

                            break;
                        }
                    }
                }


                if (pCurrentItem != null && pCurrentItem.PaletteItem.AddSeparator) // remove this condition if you want to allow separator to be inserted between items
                {
                    return;
                }

                
                // At drag start the dragged item leaves its place: its control and data are
                // removed and saved. Its section, ended by the next row ender or separator, is
                // reflowed, and the item is parked at the end of the last row and of the data.
                // Later steps move a dummy instead.
                if (bMovingJustStarted && pCurrentItem != null && !ctrl.PaletteItem.AddSeparator)
                {
                    int posStart = -1;
                    int posEnd = -1;
                    int posInner = 0;
                    bool bStopSearch = true;
                    bRes = false;
                    PaletteItemCtrl pStoredPic = null;
                    while (bStopSearch)
                    {
                        bStopSearch = false;
                        posInner = 0;
                        foreach (StackPanel sp in spLevel1.Children)
                        {
                            foreach (UIElement items in sp.Children)
                            {
                                PaletteItemCtrl item = items as PaletteItemCtrl;

                                if (item != null)
                                {
                                    if (!item.PaletteItem.IsDummy)
                                    {
                                        if (item.PaletteItem == ctrl.PaletteItem)
                                        {
                                            bStopSearch = true;
                                            pStoredPic = item;
                                            sp.Children.Remove(items);
                                            m_CurrentCategory.Items.Remove(ctrl.PaletteItem);
                                            SavePaletteDataVals();
                                            posStart = posInner;
                                            break;
                                        }
                                        else if (posStart > -1 && posInner > posStart && !item.PaletteItem.IsDummy)
                                        {
                                            if (item.PaletteItem.IsRowEnder || item.PaletteItem.AddSeparator)
                                            {
                                                posEnd = posInner - 1;
                                                bRes = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                
                            }
                            posInner++;
                            
                            if (bRes)
                            {
                                bStopSearch = false;
                                break;
                            }
                            if (bStopSearch)
                                break;
                        }
                    }

                    // With no row ender or separator after it, the section is just the start row.
                    if(posEnd < 0)
                        posEnd = posStart;
                    RearrangeItems(posStart, posEnd);
                    if (pStoredPic != null)
                    {
                        
                        StackPanel spCurrent = null;
                        foreach (StackPanel sp in spLevel1.Children)
                        {
                            spCurrent = sp;
                        }
                        if (spLevel1.Children.Count < 2)
                            spCurrent = AddNewStackPanelForItems(spLevel1);

                        if (spCurrent != null)
                        {
                            spCurrent.Children.Add(pStoredPic);
                            m_CurrentCategory.Items.Add(pStoredPic.PaletteItem);
                            SavePaletteDataVals();
                        }
 
                           
                    }

                    m_CurrentPic = pCurrentItem;
                    m_bCurrentInsertRight = bRightSideInsert;
                    RecomputeCurrentItemsMargins();
                    return;
                }


                // A moving step over the same item and side as the last one changes nothing, so it
                // returns before any reflow.
                if (m_CurrentPic == pCurrentItem && m_CurrentPic!= null && m_bCurrentInsertRight == bRightSideInsert && bMovingStopped == false)
                {
                    return;
                }
                m_CurrentPic = pCurrentItem;
                m_bCurrentInsertRight = bRightSideInsert;

                if (bMovingStopped == false)
                {
                    if (m_CurrentPic == null || m_CurrentPic.PaletteItem.AddSeparator)
                        return;
                }

                if (bMovingStopped == false)
                {
                    int spPos = 0;
                    bool bStopIt = false;
                    foreach (StackPanel sp in spLevel1.Children)
                    {
                        foreach (UIElement item in sp.Children)
                        {
                            if (item.GetType() != typeof(PaletteItemCtrl))
                                continue;
                            PaletteItemCtrl pTemp = item as PaletteItemCtrl;
                            if (pTemp != null)
                            {
                                // While moving, the step is skipped when a dummy fills a full row
                                // and the next non-empty row holds only the target item, with more
                                // than one column.
                                if (pTemp.PaletteItem.IsDummy && (sp.Children.Count == m_GeneralSettings.PaletteItemColumns))
                                {
                                    if (spPos + 1 >= spLevel1.Children.Count || spLevel1.Children[spPos + 1].GetType() != typeof(StackPanel))
                                        break;
                                    StackPanel temp = spLevel1.Children[spPos + 1] as StackPanel;
                                    if (temp.Children.Count == 0)
                                    {
                                        if (spPos + 2 >= spLevel1.Children.Count || spLevel1.Children[spPos + 2].GetType() != typeof(StackPanel))
                                            break;
                                        temp = spLevel1.Children[spPos + 2] as StackPanel;
                                    }
                                    if (temp.Children.Count == 1 && m_GeneralSettings.PaletteItemColumns > 1)
                                    {
                                        if (temp.Children.Contains(pCurrentItem))
                                        {
                                            bStopIt = true;
                                            break;
                                        }
                                    }
                                }
                            }
                                
                        }
                        if (bStopIt)
                            break;
                        spPos++;
                    }
                    if (bStopIt)
                        return;
                }

                // On release, the dummy's data index becomes the dragged item's new index. All
                // cached rows are then rebuilt and the scroll offset is restored so the view does
                // not jump.
                if (bMovingStopped)
                {
                    int spPos = 0;
                    bool bFound = false;
                    foreach (PaletteItem pitem in m_CurrentCategory.Items)
                    {
                        if (pitem.IsDummy)
                        {
                            bFound = true; 
                            m_CurrentCategory.Items.RemoveAt(spPos);
                            break;
                        }
                        spPos++;
                    }
                    if (bFound)
                    {
                        m_CurrentCategory.Items.Remove(ctrl.PaletteItem);
                        AddItemToCurrentCategory(spPos, ctrl.PaletteItem);

                        SavePaletteDataVals();

                        double scrollPos = this.ScrollItems.ContentVerticalOffset;
                        m_ItemsDictionary.Clear();
                        SetCurrentPaletteCategory(m_CurrentCategory);
                        CurrentCategory_EditingAnimationChange();
                        this.ScrollItems.ScrollToVerticalOffset(scrollPos);
                    }
                }
                else if (pCurrentItem != null && pCurrentItem.PaletteItem.IsDummy == false)
                {
                    if (m_CurrentCategory == null)
                        return;
                    int nCurrentPosition = 0;
                    int nPosToInsert = -1;
                    PaletteItem newItem = new PaletteItem();
                    newItem.IsDummy = true;
                    newItem.IsRowEnder = ctrl.PaletteItem.IsRowEnder;
                    foreach (PaletteItem item in m_CurrentCategory.Items)
                    {
                        if (item.Command == pCurrentItem.PaletteItem.Command)
                        {
                            nPosToInsert = nCurrentPosition;
                            if (bRightSideInsert)
                            {
                                nPosToInsert++;
                            }
                            if (bMovingStopped)
                            {
                                break;
                            }
                            AddItemToCurrentCategory(nPosToInsert, newItem);
                            SavePaletteDataVals();
                            break;
                        }
                        nCurrentPosition++;
                    }
                    DeleteDataDummy(nPosToInsert);

                    if (ctrl.PaletteItem.AddSeparator)
                    {
                        MoveSeparator(pCurrentItem, ctrl, bOutsideOfItems);
                    }
                    else
                    {
                        RefreshPaletteItems(pCurrentItem, newItem, bRightSideInsert, false);
                    }

                }
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Handles each step of dragging a category button. Drag start moves the button and its
        /// data to the end of the list. While moving, a dashed placeholder marks the drop index.
        /// When it stops, the button and data move to that index. Exceptions are ignored.
        /// </summary>
        public void MoveItemChanged(PaletteCategoryCtrl ctrl, bool bMovingStopped, bool bMovingJustStarted)
        {
            try
            {
                int nPosition = -1;
                int posOutsideItem = -1;
                bool bOutsideOfItems = false;
                PaletteCategoryCtrl currentSelectedCategory = null;

                if (bMovingStopped == false)
                {
                    // nPosition starts at -1 and is raised before the type check, so it always
                    // equals the child index in spCategory. A pointer in the lower half of a
                    // button means insert after it.
                    foreach (UIElement item in this.spCategory.Children)
                    {
                        nPosition++;
                        if (item.GetType() != typeof(PaletteCategoryCtrl))
                            continue;

                        PaletteCategoryCtrl pitem = item as PaletteCategoryCtrl;
                        Point mousePos = System.Windows.Input.Mouse.GetPosition(pitem);

                        if (mousePos.X > 0 && mousePos.X < pitem.Width)
                        {
                            if (mousePos.Y >= pitem.Height / 2 && mousePos.Y < pitem.Height)
                            {
                                posOutsideItem = nPosition;
                                bOutsideOfItems = true;
                                currentSelectedCategory = pitem;
                                break;
                            }
                            else if (mousePos.Y > 0 && mousePos.Y < pitem.Height / 2)
                            {

                                posOutsideItem = nPosition;
                                currentSelectedCategory = pitem;
                                break;
                            }
                        }
                    }

                    if (currentSelectedCategory == null)
                        return;
                }
                // At drag start the button under the mouse is the one being dragged. It is moved
                // to the end of the panel, and its category to the end of the data list.
                if (bMovingJustStarted && currentSelectedCategory != null)
                {
                    spCategory.Children.RemoveAt(posOutsideItem);
                    spCategory.Children.Add(currentSelectedCategory);
                    if (this.CurrentCategories.Contains(currentSelectedCategory.PaletteCategory))
                    {
                        this.CurrentCategories.Remove(currentSelectedCategory.PaletteCategory);
                        this.CurrentCategories.Add(currentSelectedCategory.PaletteCategory);
                    }
                    return;
                }

                // The old placeholder is removed before the new one is inserted, and a new one is
                // made only when the target index changed.
                if (currentSelectedCategory != null && this.m_nDummySPCategoryPos != posOutsideItem && bMovingStopped == false)
                {
                    if (bOutsideOfItems)
                    {
                        posOutsideItem++;
                    }

                    if (this.m_nDummySPCategoryPos > -1)
                    {
                        spCategory.Children.RemoveAt(this.m_nDummySPCategoryPos);
                    }

                    StackPanel nDummySP = GetDummyStackPanelRect(ctrl, 0, 0);
                    InsertCategory(posOutsideItem, nDummySP);
                    this.m_nDummySPCategoryPos = posOutsideItem;
                }
                else if (bMovingStopped && this.m_nDummySPCategoryPos > -1)
                {
                    if (this.m_nDummySPCategoryPos >= 0)
                    {
                        spCategory.Children.RemoveAt(this.m_nDummySPCategoryPos);
                        spCategory.Children.Remove(ctrl);
                        InsertCategory(this.m_nDummySPCategoryPos, ctrl);

                        // Index 1 of the panel is treated as the first category, so the dropped
                        // button loses its top margin there and the button after it gains one;
                        // elsewhere it gets 5 on top.
                        if (this.m_nDummySPCategoryPos - 1 == 0)
                        {
                            ctrl.Margin = new Thickness(0, 0, 5, 0);
                            if (spCategory.Children.Count > 2)
                            {
                                PaletteCategoryCtrl pTemp = spCategory.Children[2] as PaletteCategoryCtrl;
                                if (pTemp != null)
                                    pTemp.Margin = new Thickness(0, 5, 5, 0);
                            }
                        }
                        else
                        {
                            ctrl.Margin = new Thickness(0, 5, 5, 0);
                        }

                        // The data index is the panel index minus one, since index 0 of the panel
                        // is taken as not holding a category. InsertAt falls back to appending
                        // when that index is past the end.
                        if (this.CurrentCategories.Contains(ctrl.PaletteCategory))
                        {
                            this.CurrentCategories.Remove(ctrl.PaletteCategory);
                            if (m_nDummySPCategoryPos > 0)
                                m_nDummySPCategoryPos--;
                            try
                            {
                                this.CurrentCategories.Insert(m_nDummySPCategoryPos, ctrl.PaletteCategory);
                            }
                            catch(Exception e)
                            {
                                this.CurrentCategories.Add(ctrl.PaletteCategory);
                            }
                        }
                    }

                    this.m_nDummySPCategoryPos = -1;
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Handles each step of dragging a pick-list item; each item has its own row, so whole rows
        /// are moved. Drag start moves the dragged row and its data to the end. While moving, a
        /// dashed placeholder row follows the hovered row. When it stops, the row takes the
        /// placeholder's index. Over a category button the item moves to that category. Exceptions
        /// are ignored.
        /// </summary>
        public void MoveItemChanged(PaletteListItemCtrl ctrl, bool bMovingStopped, bool bMovingJustStarted)
        {
            try
            {
                StackPanel spLevel1 = this.ScrollItems.Content as StackPanel;
               
                int posStart = -1, posEnd = -1;
                int posInner = 0;
                bool bStopSearch = false;
                StackPanel spStart = null;
                PaletteCategoryCtrl currentSelectedCategory = null;
                bool bCurrentItemsIsInFavorites = false, bCurrentSelCategoryIsFavorites = false;
                MoveItem_GetCategoryData(bMovingStopped, out currentSelectedCategory, out bCurrentItemsIsInFavorites, out bCurrentSelCategoryIsFavorites);
                // posStart is the dragged item's row; posEnd is the first row where the pointer is
                // inside a box the size of the dragged control.
                foreach (StackPanel sp in spLevel1.Children)
                {
                    foreach (UIElement items in sp.Children)
                    {
                        PaletteListItemCtrl item = items as PaletteListItemCtrl;

                        if (item != null && item.PaletteItem == ctrl.PaletteItem && posStart == -1)
                        {
                            spStart = sp;
                            posStart = posInner;
                        }

                        Point mousePosInner = System.Windows.Input.Mouse.GetPosition(items);
                        if (mousePosInner.X > 0 && mousePosInner.Y > 0 &&
                            mousePosInner.X < ctrl.Width && mousePosInner.Y < ctrl.Height)
                        {
                            bStopSearch = true;
                            break;
                        }
                    }
                    if (bStopSearch && posEnd == -1)
                    {
                        posEnd = posInner;
                    }
                    posInner++;
                }

                if (bMovingJustStarted && spStart != null && posStart != spLevel1.Children.Count - 1)
                {
                    spLevel1.Children.Remove(spStart);
                    spLevel1.Children.Add(spStart);
                    m_CurrentCategory.Items.Remove(ctrl.PaletteItem);
                    m_CurrentCategory.Items.Add(ctrl.PaletteItem);
                    SavePaletteDataVals();
                    RecomputeCurrentItemsMargins();
                    return;
                }
                if (currentSelectedCategory == null)
                {
                    if (m_nDummySPItemPos != posEnd && bMovingStopped == false)
                    {
                        if (bStopSearch && this.m_nDummySPItemPos != posEnd)
                        {
                            if (this.m_nDummySPItemPos > -1)
                            {
                                spLevel1.Children.RemoveAt(this.m_nDummySPItemPos);
                            }

                            StackPanel nDummySP = GetDummyStackPanelRect(ctrl, 0, 0);
                            spLevel1.Children.Insert(posEnd, nDummySP);
                            this.m_nDummySPItemPos = posEnd;
                            RecomputeCurrentItemsMargins();
                        }
                    }
                    else if (bMovingStopped && this.m_nDummySPItemPos > -1)
                    {
                        spLevel1.Children.RemoveAt(this.m_nDummySPItemPos);
                        if (spStart != null && posStart != posEnd && this.m_nDummySPItemPos >= 0)
                        {
                            spLevel1.Children.Remove(spStart);
                            spLevel1.Children.Insert(this.m_nDummySPItemPos, spStart);
                            m_CurrentCategory.Items.Remove(ctrl.PaletteItem);
                            // The data index is one less than the row index when it is above 0,
                            // since row 0 is taken as not holding an item;
                            // AddItemToCurrentCategory appends when the index is past the end.
                            int nPosInsert = this.m_nDummySPItemPos;
                            if (this.m_nDummySPItemPos > 0)
                                nPosInsert--;
                            AddItemToCurrentCategory(nPosInsert, ctrl.PaletteItem);
                            SavePaletteDataVals();
                        }

                        this.m_nDummySPItemPos = -1;
                        RecomputeCurrentItemsMargins();
                    }
                }
                else
                {
                    // Moves to or from the favorites category are ignored here; between other
                    // categories, the row and its item are removed, saved, and added to the end of
                    // the target category.
                    if (!bCurrentItemsIsInFavorites && !bCurrentSelCategoryIsFavorites)
                    {
                        if (this.m_nDummySPItemPos > -1)
                        {
                            spLevel1.Children.RemoveAt(this.m_nDummySPItemPos);
                        }
                        this.m_nDummySPItemPos = -1;
                        spLevel1.Children.Remove(spStart);
                        m_CurrentCategory.Items.Remove(ctrl.PaletteItem);
                        SavePaletteDataVals();
                        SetCurrentPaletteCategory(currentSelectedCategory.Category);
                        spLevel1 = this.ScrollItems.Content as StackPanel;
                        spLevel1.Children.Add(spStart);
                        m_CurrentCategory.Items.Add(ctrl.PaletteItem);
                        SavePaletteDataVals();

                        CurrentCategory_EditingAnimationChange();
                        RecomputeCurrentItemsMargins();
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Clears every category highlight, then, except on the stopping call, highlights the
        /// button under the mouse and returns it. It also reports whether the current and hovered
        /// categories are favorites, by comparing their Id with FavoritesCategoryId as a string.
        /// m_CurrentCategory must be set when favorites are defined.
        /// </summary>
        private void MoveItem_GetCategoryData(bool bMovingStopped, out PaletteCategoryCtrl currentSelectedCategory, out bool bCurrentItemIsInFavorites, out bool bCurrentSelCategoryIsFavorites)
        {
            currentSelectedCategory = null;
            bCurrentItemIsInFavorites = false;
            bCurrentSelCategoryIsFavorites = false;
            int nPosition = 0;
            if (m_PaletteData.FavoritesCategoryId != -1)
            {
                bCurrentItemIsInFavorites = (m_PaletteData.FavoritesCategoryId.ToString() == m_CurrentCategory.Id);
            }

            foreach (UIElement item in this.spCategory.Children)
            {
                if (item.GetType() != typeof(PaletteCategoryCtrl))
                    continue;

                PaletteCategoryCtrl pitem = item as PaletteCategoryCtrl;
                if (pitem != null)
                {
                    bool bSaveHighlightF = bCurrentItemIsInFavorites;
                    if (!bCurrentItemIsInFavorites)
                        bSaveHighlightF = (m_PaletteData.FavoritesCategoryId.ToString() == pitem.PaletteCategory.Id);
                    pitem.HighlightControl(false, false);
                    Point mousePos = System.Windows.Input.Mouse.GetPosition(pitem);
                    if (!bMovingStopped && mousePos.X > 0 && mousePos.Y > 0 && mousePos.X < pitem.Width && mousePos.Y < pitem.Height)
                    {
                        currentSelectedCategory = pitem;
                        bCurrentSelCategoryIsFavorites = (m_PaletteData.FavoritesCategoryId.ToString() == pitem.PaletteCategory.Id);
                        pitem.HighlightControl(true, bSaveHighlightF);
                    }
                }
                nPosition++;
            }
        }

        /// <summary>
        /// Builds a one-element row used as a placeholder. With a control, it holds a dashed,
        /// rounded, half-transparent outline of that control's size, or of the given size when both
        /// are positive. Without one, it holds an add-new control of the given size.
        /// </summary>
        private StackPanel GetDummyStackPanelRect(UserControl pi, double dHeight, double dWidth)
        {
            StackPanel spRetVal = new StackPanel();
            spRetVal.Orientation = Orientation.Horizontal;

            if (pi != null)
            {
                Rectangle r = new Rectangle();
                r.Width = pi.ActualWidth;
                r.Height = pi.ActualHeight;
                if (dWidth > 0 && dHeight > 0)
                {
                    r.Width = dWidth;
                    r.Height = dHeight;
                }

                DoubleCollection d = new DoubleCollection();
                d.Add(2);
                d.Add(2);
                r.StrokeDashArray = d;
                r.StrokeThickness = 1;
                SolidColorBrush b = new SolidColorBrush();
                b.Color = Color.FromRgb(0, 0, 0);
                r.Stroke = b;
                r.Opacity = 0.5;
                r.RadiusX = 5;
                r.RadiusY = 5;
                if (pi.GetType() == typeof(PaletteCategoryCtrl))
                {
                    r.Margin = new Thickness(0, 4, 5, 6);
                }
                else
                {
                    r.Margin = new Thickness() { Top = 0, Bottom = 5, Left = 8 };

                }
                spRetVal.Children.Add(r);
            }
            else
            {
                NewPaletteItemCtrl r = new NewPaletteItemCtrl(this);
                r.SetItemHeight(dHeight);
                r.SetItemWidth(dWidth);
                r.Margin = new Thickness(){Top = 0, Bottom = 5, Left = 8 };
                
                spRetVal.Children.Add(r);
            }

            return spRetVal;
        }

        /// <summary>
        /// Removes the first shown control (list or grid) bound to this exact PaletteItem, then
        /// removes the item from the current category's data and saves. Rows are not reflowed here;
        /// the rebuild when editing ends lays them out again.
        /// </summary>
        public void DeletePaletteItem(PaletteItem paletteItem)
        {
            if (m_CurrentCategory == null)
                return;
            StackPanel spLevel1 = this.ScrollItems.Content as StackPanel;

            bool bRes = false;
            foreach (StackPanel sp in spLevel1.Children)
            {
                foreach (UIElement items in sp.Children)
                {
                    if ((items.GetType() == typeof(PaletteListItemCtrl) && ((PaletteListItemCtrl)items).PaletteItem == paletteItem) ||
                        (items.GetType() == typeof(PaletteItemCtrl) && ((PaletteItemCtrl)items).PaletteItem == paletteItem))
                    {
                        bRes = true;
                        sp.Children.Remove(items);
                        RecomputeCurrentItemsMargins();
                        break;
                    }
                }
                if (bRes)
                    break;
            }

            m_CurrentCategory.Items.Remove(paletteItem);
            SavePaletteDataVals();
        }

        /// <summary>
        /// The last remaining category is never deleted. After removing the button and data and
        /// saving, it shows the first category if the deleted one was current or none was. All
        /// cached rows are then rebuilt.
        /// </summary>
        public void DeletePaletteCategory(PaletteCategory paletteCategory)
        {
            if (CurrentCategories.Count == 1)
                return;

            StackPanel spLevel1 = this.ScrollCategories.Content as StackPanel;

            bool bRes = false;
            foreach (UIElement item in spLevel1.Children)
            {
                if (item.GetType() != typeof(PaletteCategoryCtrl))
                    continue;
                PaletteCategoryCtrl pitem = item as PaletteCategoryCtrl;
                if (pitem != null)
                {
                    if (pitem.PaletteCategory == paletteCategory)
                    {
                        bRes = true;
                        spLevel1.Children.Remove(pitem);
                        break;
                    }
                    else if (bRes)
                        break;
                }

            }

            this.CurrentCategories.Remove(paletteCategory);
            m_PaletteData.Serialize(m_strUserPath + System.IO.Path.DirectorySeparatorChar + m_strPaletteName + ".xml");
            PaletteCategory temp = m_CurrentCategory;
            if (this.CurrentCategories.Count > 0)
            {
                if (m_CurrentCategory == paletteCategory || m_CurrentCategory == null)
                {
                    temp = this.CurrentCategories[0];
                }
            }
            m_ItemsDictionary.Clear();
            SetCurrentPaletteCategory(temp);
            CurrentCategory_EditingAnimationChange();
        }

        /// <summary>
        /// Separators and row enders are added at once; commands and categories first need the
        /// modal dialog, and a cancel adds nothing. Items are appended to the current category,
        /// saved, and laid out through CreateItem.
        /// </summary>
        public void AddNewItem(HideButton.NewItemType itemType)
        {
            if (itemType == HideButton.NewItemType.kNone)
                return;
            string itemName = "";
            string itemCommand = "";
            string itemImage = "";
            string itemDesc = "";
            string itemPreviewImg = "";
            if (itemType == HideButton.NewItemType.kCommand || itemType == HideButton.NewItemType.kCategory)
            {
                NewItemWindow itemWnd = new NewItemWindow(this, itemType);
                itemWnd.Owner = this;
                if (itemWnd.ShowDialog() == true)
                {
                    itemName = itemWnd.ItemName;
                    itemCommand = itemWnd.Command;
                    itemImage = itemWnd.PicturePath;
                    itemDesc = itemWnd.Description;
                    itemPreviewImg = itemWnd.PreviewPicturePath;
                }
                else
                {
                    return;
                }
            }
            if (itemType != HideButton.NewItemType.kCategory )
            {
                PaletteItem newItem = new PaletteItem();
                newItem.AddSeparator = (itemType == HideButton.NewItemType.kSeparator);
                newItem.IsRowEnder = (itemType == HideButton.NewItemType.kRowEnder); 
                newItem.Command = itemCommand;
                newItem.Description = itemName;
                newItem.PreviewText = itemDesc;
                if (!String.IsNullOrEmpty(itemPreviewImg))
                    newItem.PreviewImages.Add(itemPreviewImg);

                if (!String.IsNullOrEmpty(itemImage))
                    newItem.Images.Add(itemImage);

                m_CurrentCategory.Items.Add(newItem);
                SavePaletteDataVals();

                StackPanel spLevel1 = this.ScrollItems.Content as StackPanel;
                CreateItem(newItem, spLevel1);
            }
            else
            {
                PaletteCategory newItem = new PaletteCategory();
                newItem.Name = itemName;

                newItem.Image = itemImage;
                newItem.ImageInactive = itemImage;
                // The new category Id is one above the largest numeric Id in the group, so Ids
                // "0", "1" and "5" give "6". If no Id parses as a number the result is
                // Int32.MinValue + 1.
                int nMaxIndex = Int32.MinValue;
                
                foreach (PaletteCategory p in CurrentCategories)
                {
                    int nTempIndex = -1;
                    if (Int32.TryParse(p.Id, out nTempIndex))
                    {
                        if (nTempIndex > nMaxIndex)
                            nMaxIndex = nTempIndex;
                    }
                }
                newItem.Id = (nMaxIndex + 1).ToString();
                CurrentCategories.Add(newItem);
                m_PaletteData.Serialize(m_strUserPath + System.IO.Path.DirectorySeparatorChar + m_strPaletteName + ".xml");
                CreateCategory(newItem, CurrentCategories.Count-1);
            }


            // Pick lists are reshown so the new list item is sized like the others.
            if (m_PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                this.SetCurrentPaletteCategory(m_CurrentCategory);
            CurrentCategory_EditingAnimationChange();
        }

        /// <summary>
        /// Reapplies the CreateItem margin rules to every row after rows were inserted, moved or
        /// emptied, using the same Thickness argument order. The first element of the whole panel
        /// also gets 5 in the second (top) slot. Exceptions are ignored.
        /// </summary>
        private void RecomputeCurrentItemsMargins()
        {
            try
            {
                StackPanel spCurrentItems = this.ScrollItems.Content as StackPanel;
                int nPaletteItemColumns = m_GeneralSettings.PaletteItemColumns;
                if (this.PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                    nPaletteItemColumns = 1;

                bool bFirst = true;
                foreach (StackPanel spItem in spCurrentItems.Children)
                {
                    double LeftMargin = 5;
                    double RightMargin = 0;
                    double BottomMargin = 5;
                    double TopMargin = 0;
                    if (spItem.Children.Count == 0)
                    {
                        LeftMargin = 8;
                    }
                    if (spCurrentItems.Children.Count == 1 && spItem.Children.Count < nPaletteItemColumns)
                    {
                        RightMargin = 5;
                    }

                    if (spItem.Children.Count + 1 == nPaletteItemColumns)
                    {
                        TopMargin = 5;
                    }


                    foreach (UIElement item in spItem.Children)
                    {
                        RightMargin = 0;

                        if (bFirst)
                        {
                            RightMargin = 5;
                            bFirst = false;
                        }
                        if (item.GetType() == typeof(PaletteListItemCtrl))
                        {
                            (item as PaletteListItemCtrl).Margin = new Thickness(LeftMargin, RightMargin, TopMargin, BottomMargin);
                        }
                        else if (item.GetType() == typeof(PaletteItemCtrl))
                        {
                            (item as PaletteItemCtrl).Margin = new Thickness(LeftMargin, RightMargin, TopMargin, BottomMargin);
                        }
                        else if (item.GetType() == typeof(NewPaletteItemCtrl))
                        {
                            (item as NewPaletteItemCtrl).Margin = new Thickness(LeftMargin, RightMargin, TopMargin, BottomMargin);

                        }else if(item.GetType() == typeof(System.Windows.Shapes.Rectangle))
                        {
                            (item as System.Windows.Shapes.Rectangle).Margin = new Thickness(LeftMargin, RightMargin, TopMargin, BottomMargin);
                        }
                    }
                }
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// List.Insert throws when the index is negative or past the count, and the item is then
        /// appended; for example, index -1 adds it at the end.
        /// </summary>
        private void AddItemToCurrentCategory(int nPosToInsert, PaletteItem pi)
        {
            try
            {
                m_CurrentCategory.Items.Insert(nPosToInsert, pi);
            }
            catch(Exception e)
            {
                m_CurrentCategory.Items.Add(pi);
            }
        }

        /// <summary>
        /// An out-of-range index makes the element go to the end of spCategory instead.
        /// </summary>
        private void InsertCategory(int nPosToInsert, UIElement pcc)
        {
            try
            {
                spCategory.Children.Insert(nPosToInsert, pcc);
            }
            catch(Exception e)
            {
                spCategory.Children.Add(pcc);
            }
        }

        /// <summary>
        /// Writes the current category's items back into its entry in the current group, saves the
        /// file, and tells the button whose category has the same Name to refresh. Nothing is saved
        /// when the current category is not in the current group.
        /// </summary>
        private void SavePaletteDataVals()
        {
            int nCatPos = this.CurrentCategories.IndexOf(m_CurrentCategory);
            if (nCatPos > -1)
            {
                this.CurrentCategories[nCatPos].Items = m_CurrentCategory.Items;
                m_PaletteData.Serialize(m_strUserPath + System.IO.Path.DirectorySeparatorChar + m_strPaletteName + ".xml");
                StackPanel sp = this.ScrollCategories.Content as StackPanel;
                foreach (UIElement item in sp.Children)
                {
                    if (item.GetType() != typeof(PaletteCategoryCtrl))
                        continue;
                    PaletteCategoryCtrl cat = item as PaletteCategoryCtrl;
                    if (cat != null)
                    {
                        if (cat.PaletteCategory.Name == m_CurrentCategory.Name)
                        {
                            cat.Category = m_CurrentCategory;
                            cat.ItemsChanged();
                            return;
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Escape ends both editing modes, which saves the palette and rebuilds the shown rows.
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (ItemEditing)
                {
                    this.ItemEditing = false;
                }

                if (CategoryEditing)
                {
                    this.CategoryEditing = false;
                }
            }
        }

        /// <summary>
        /// Releasing mouse capture ends the scroll state that blocks the side bar splitter in
        /// Window_MouseMove.
        /// </summary>
        private void ScrollItems_LostMouseCapture(object sender, MouseEventArgs e)
        {
            DuringScrollItems = false;
        }

        private void ScrollItems_GotMouseCapture(object sender, MouseEventArgs e)
        {
            DuringScrollItems = true;
        }

        /// <summary>
        /// Applies an optional patch file from the user folder to the current group's categories. A
        /// missing or unreadable file throws, the exception is caught, and the result is false.
        /// Returns true only when some matching patch had a version different from the stored one.
        /// </summary>
        private bool PatchPaletteXML()
        {
            bool bRes = false;
            try
            {
                XElement xeRoot = XElement.Load(m_strUserPath + System.IO.Path.DirectorySeparatorChar + "AstPaletteDataPatch.xml");
                if (xeRoot == null)
                    return bRes;
                PaletteCategory pc = new PaletteCategory();
                XmlSerializer serializerPaletteChild;
                // A patch entry applies when its PaletteName text occurs anywhere in the name that
                // ends in "_User", so "Tools" matches "Tools_User". Version, Add and Remove are
                // read from the grandparent of that PaletteName element.
                var gaveResult = from e in xeRoot.Descendants("Palette").Descendants("PaletteName")
                                 where m_strPaletteName.Contains(e.Value.ToString())
                                 select new
                                 {
                                     patchVersion = e.Parent.Parent.Descendants("Version").FirstOrDefault().Value.ToString(),
                                     paletteAdd = e.Parent.Parent.Descendants("Add"),
                                     paletteRemove = e.Parent.Parent.Descendants("Remove")
                                 };


                List<PaletteCategory> lAdd = new List<PaletteCategory>();
                List<PaletteCategory> lRemove = new List<PaletteCategory>();
                foreach (var item in gaveResult)
                {
                    pc = new PaletteCategory();
                    serializerPaletteChild = new XmlSerializer(pc.GetType());
                    // Versions are compared only for inequality, so any different version applies,
                    // and it is stored so the same patch is skipped next time.
                    if (item.patchVersion != m_PaletteData.Version)
                    {
                        m_PaletteData.Version = item.patchVersion;
                        bRes = true;
                        if (item.paletteRemove.Count() > 0)
                        {
                            foreach (XElement eCategory in item.paletteRemove.Descendants("PaletteCategory"))
                            {
                                pc = (PaletteCategory)serializerPaletteChild.Deserialize(eCategory.CreateReader());
                                if (pc != null)
                                {
                                    lRemove.Add(pc);
                                }
                            }
                        }

                        if (item.paletteAdd.Count() > 0)
                        {
                            foreach (XElement eCategory in item.paletteAdd.Descendants("PaletteCategory"))
                            {
                                pc = (PaletteCategory)serializerPaletteChild.Deserialize(eCategory.CreateReader());
                                if (pc != null)
                                {
                                    lAdd.Add(pc);
                                }
                            }
                        }
                    }
                }

                // Removal needs a category with the same Name and Id and deletes the first item
                // with the same Command and Description for each listed item.
                foreach (PaletteCategory pcRemove in lRemove)
                {
                    foreach (PaletteCategory pcInital in this.CurrentCategories)
                    {
                        if (pcRemove.Name == pcInital.Name && pcRemove.Id == pcInital.Id)
                        {
                            foreach (PaletteItem piRemove in pcRemove.Items)
                            {
                                foreach (PaletteItem piInitial in pcInital.Items)
                                {
                                    if (piRemove.Command == piInitial.Command && piRemove.Description == piInitial.Description)
                                    {
                                        pcInital.Items.Remove(piInitial);
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }

                // Added items join a category with the same Name and Id; when none exists, the
                // whole patch category is appended to the group.
                foreach (PaletteCategory pcAdd in lAdd)
                {
                    bool bFound = false;
                    foreach (PaletteCategory pcInital in this.CurrentCategories)
                    {
                        if (pcAdd.Name == pcInital.Name && pcAdd.Id == pcInital.Id)
                        {
                            pcInital.Items.AddRange(pcAdd.Items);
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        this.CurrentCategories.Add(pcAdd);
                    }
                }
                
                return bRes;
            }
            catch (Exception ex) { }
            return false;
        }

        /// <summary>
        /// Stores the auto-hide flag with the host as 1 or 0.
        /// </summary>
        public void SaveAutoHideInfo()
        {
            m_Palette.SaveAutoHideInfo(AutoHide ? 1 : 0);
        }

        /// <summary>
        /// Stores the minimized flag with the host as 1 or 0.
        /// </summary>
        public void SaveMinimizeInfo()
        {
            m_Palette.SaveMinimizeInfo(IsMinimized ? 1 : 0);
        }

        /// <summary>
        /// Switches to another group of categories. It ignores the current index and any index not
        /// below the group count. Buttons are rebuilt, cached rows dropped, and the first category
        /// shown.
        /// </summary>
        public void ChangeGroup (int nGroupIndex)
        {
            try
            {
                if (CurrentGroupIndex != nGroupIndex && nGroupIndex < PaletteData.Groups.Count)
                {
                    CurrentGroupIndex = nGroupIndex;
                    this.spCategory.Children.Clear();
                    this.ScrollItems.Content = null;
                    m_ItemsDictionary.Clear();
                    for (int nI = 0; nI < this.CurrentCategories.Count; nI++)
                    {
                        this.CreateCategory(this.CurrentCategories[nI], nI);
                        if (nI == 0)
                            this.SetCurrentPaletteCategory(this.CurrentCategories[nI]);
                    }
                }
            }catch(Exception e) { }
        }
        #endregion
#region Magnetization methods

        public IMagnetizableWindow MagnetChild
        {
            get { return m_MagnetizeImpl.MagnetChild; }
            set { m_MagnetizeImpl.MagnetChild = value; }
        }

        public IMagnetizableWindow MagnetParent
        {
            get { return m_MagnetizeImpl.MagnetParent; }
            set { m_MagnetizeImpl.MagnetParent = value; }
        }
        
        /// <summary>
        /// Adjusts the title bar to the window's place in a magnet chain. A free window shows every
        /// button. The head of a chain keeps settings but loses auto-hide. A window with a parent
        /// loses both, and its text is left-aligned. Joining a chain turns auto-hide off, and the
        /// link ids are saved every time.
        /// </summary>
        public void MagnetizationStatusHasChanged()
        {
            try
            {
                if (m_MagnetizeImpl.MagnetChild == null && m_MagnetizeImpl.MagnetParent == null)
                {
                    m_Title.ShowSettingsButton(true);
                    m_Title.ShowAutoHideButton(true);
                    m_Title.LeftAlignText(false);
                }
                else if (m_MagnetizeImpl.MagnetChild != null && m_MagnetizeImpl.MagnetParent == null)
                {
                    m_Title.ShowSettingsButton(true);
                    m_Title.ShowAutoHideButton(false);
                    m_Title.LeftAlignText(true);
                    this.AutoHide = false;
                }
                else if (m_MagnetizeImpl.MagnetParent != null)
                {
                    m_Title.ShowSettingsButton(false);
                    m_Title.ShowAutoHideButton(false);
                    m_Title.LeftAlignText(true);
                    this.AutoHide = false;
                }
                SaveMagnetizationInfo();
            }
            catch (Exception e) { }
        }


        /// <summary>
        /// Only the title bar area at the window's position is used for magnetization, not the
        /// whole window.
        /// </summary>
        public System.Drawing.Rectangle GetMagnetizationRectangle()
        {
            return new System.Drawing.Rectangle((int)Left, (int)Top, (int)m_Title.ActualWidth, (int)m_Title.ActualHeight);
        }

        public double LeftPos
        {
            get { return Left; }
            set { Left = value; }
        }
        public double TopPos
        {
            get { return Top; }
            set { Top = value; }
        }
        /// <summary>
        /// The getter uses the title bar's Width. Without a shown side bar the setter just resizes
        /// the window. With one, it keeps the side bar width: Left 100, value 400 and a 150 side
        /// bar give a 300 wide grid and a 450 wide window. UpdateLayout runs first so
        /// RecomputeWindowSize reads current sizes.
        /// </summary>
        public double RightPos
        {
            get { return Left + m_Title.Width; }
            set
            {
                if (m_bHasSideBar == false || (m_bHasSideBar == true && m_SideBar.IsMinimized == true))
                {
                    this.Width = value - Left;
                    this.RecomputeWindowSize();
                }
                else
                {
                    double cdRight = cdRightColumn.ActualWidth;
                    this.Width = value - Left + cdRightColumn.ActualWidth;
                    MainGrid.Width = value - Left;
                    cdLeftColumn.Width = new GridLength(value - Left, GridUnitType.Star);
                    cdRightColumn.Width = new GridLength(cdRight, GridUnitType.Star); 
                    
                    MainGrid.UpdateLayout();
                    RecomputeWindowSize();
                }
            }
        }
        public double BottomPos
        {
            get { return Top + this.ActualHeight; }
            set { this.Height = value - Top; }
        }

        /// <summary>
        /// The palette data's Id, which the magnetization links store to identify parent and child
        /// windows.
        /// </summary>
        public string Id
        {
            get { return m_PaletteData.Id; }
        }

        /// <summary>
        /// Saves the parent and child ids with the host; an empty string stands for no link on that
        /// side.
        /// </summary>
        private void SaveMagnetizationInfo()
        {
            try
            {
                string strParentId = MagnetParent != null ? MagnetParent.Id : "";
                string strChildId = MagnetChild != null ? MagnetChild.Id : "";
                m_Palette.SaveMagnetizationInfo(strParentId, strChildId);
            }
            catch (Exception e) { }
        }

        public void GetSavedMagnetizationInfo(out string parentId, out string childId)
        {
            m_Palette.ReadMagnetizationInfo(out parentId, out childId);
        }

        public void MagnetDetach()
        {
            if (m_MagnetizeImpl != null)
            {
                m_MagnetizeImpl.Detach();
                SaveMagnetizationInfo();
            }
        }

        public void OnBeginMove()
        {
            if (m_MagnetizeImpl != null)
            {
                m_MagnetizeImpl.DragStarted();
            }
        }

        /// <summary>
        /// Ends the magnet drag. If SizeChanged found the window restored from minimized during
        /// this drag, the side bar grip is brought back.
        /// </summary>
        public void OnEndMove()
        {
            if (m_MagnetizeImpl != null)
            {
                m_MagnetizeImpl.DragEnded();
            }
            if (m_bUpdateResizeMode && m_bHasSideBar)
            {
                ResizeMode = ResizeMode.CanResizeWithGrip;
            }

        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the disposing path releases anything: the timer, the settings watcher, bitmap
        /// helpers and settings. Each is null-checked because InitializeControls may dispose a
        /// window that was only partly set up.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_Timer != null)
                {
                    m_Timer.Dispose();
                }

                if (m_Watcher != null)
                {
                    m_Watcher.Dispose();
                }

                if (m_BitmapsUtils != null)
                {
                    m_BitmapsUtils.Dispose();
                }

                if (m_GeneralSettings != null)
                {
                    m_GeneralSettings.Dispose();
                }
               
            }
        }

        /// <summary>
        /// Releases managed resources and stops the finalizer from running later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}
