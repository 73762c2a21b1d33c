/*
 * A title bar for a PaletteWindow that moves the window when dragged and handles the close,
 * auto-hide, minimize, settings and group buttons. Most handlers first clear the window's
 * ItemEditing and CategoryEditing flags, then act on the window and persist the change through its
 * Save methods. Button images reflect the window's AutoHide, IsMinimized and CurrentGroup state,
 * and they are set at construction and refreshed after toggles. The title text gets whatever width
 * is left after the visible button panels, so showing or hiding a button recalculates it. Hovering
 * a button shifts it up and left by two pixels, and leaving puts it back.
 */
using ASPaletteAddons;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Advance.AdvPalette
{
    /// <summary>
    /// Interaction logic for TitleBar.xaml
    /// </summary>
    public partial class TitleBar : UserControl
    {
        private PaletteWindow m_PaletteWindow;

        // Constructor
        public TitleBar(PaletteWindow pw)
        {
            InitializeComponent();

            // All setup sits in one try block, so a failure stops setup at that point silently,
            // which can leave buttons without images or the title empty.
            try
            {
                m_PaletteWindow = pw;

                // Button close.
                btnClose.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("Close.png"));

                // Button settings.
                btnSettings.Fill = new ImageBrush( BitmapUtils.GetImageFromAppResources("Settings.png"));

                // The group button is set up only when the palette has more than one group;
                // otherwise its visibility is left as it was.
                if(m_PaletteWindow.PaletteData.Groups.Count > 1)
                {
                    spGroups.Visibility = Visibility.Visible;
                    btnGroups.Visibility = Visibility.Visible;
                    btnGroups.Fill = new ImageBrush(m_PaletteWindow.BitmapUtils.GetImage(m_PaletteWindow.CurrentGroup.Image, m_PaletteWindow.PaletteData.ResourceDll, true));
                }
                
                // Both images are chosen from the window's current state, so the window must
                // already have AutoHide and IsMinimized set when this bar is built.
                UpdateMinimizeButtonImage();
                UpdateAutoHideButtonImage();

                UpdateAccordingToDefaultSettings();

                tbTitle.Text = pw.PaletteData.Name;
            }
            catch (Exception)  {}
        }

        /// <summary>
        /// Holding left Ctrl, or a palette whose data does not allow docking, turns docking off for
        /// this drag. Otherwise the parent rectangle is recalculated before docking is enabled.
        /// DragMove does not return until the mouse button is released, so the whole move runs
        /// between OnBeginMove and OnEndMove with DuringDragMove raised.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            { 
                m_PaletteWindow.ItemEditing = false;
                m_PaletteWindow.CategoryEditing = false;

                if (Keyboard.IsKeyDown(Key.LeftCtrl) || !m_PaletteWindow.PaletteData.CanDock)
                {
                    m_PaletteWindow.ShouldDock = false;
                }
                else
                {
                    m_PaletteWindow.RecalcParentRect();
                    m_PaletteWindow.ShouldDock = true;
                }

                m_PaletteWindow.DuringDragMove = true;
                m_PaletteWindow.OnBeginMove();
                // The resize mode is saved here and switched to NoResize for the duration of the
                // drag, then restored afterwards.
                ResizeMode prevResizeMode = m_PaletteWindow.ResizeMode;
                m_PaletteWindow.ResizeMode = ResizeMode.NoResize;
                m_PaletteWindow.DragMove();
                m_PaletteWindow.ResizeMode = prevResizeMode;
                m_PaletteWindow.OnEndMove();
                m_PaletteWindow.DuringDragMove = false;
            }
            catch (Exception) { }
        }
                
        // Close
        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                m_PaletteWindow.ItemEditing = false;
                m_PaletteWindow.CategoryEditing = false;
                m_PaletteWindow.ShowPaletteWindow(false);
            }
            catch (Exception)   {}
        }

        // Auto Hide
        private void btnAutoHide_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                m_PaletteWindow.ItemEditing = false;
                m_PaletteWindow.CategoryEditing = false;
                // Marking the event handled keeps parent handlers on the route from also acting on
                // this click.
                e.Handled = true;

                // The setting is toggled, the icon is refreshed to match, and the new state is
                // then persisted.
                m_PaletteWindow.AutoHide = !m_PaletteWindow.AutoHide;
                UpdateAutoHideButtonImage();

                m_PaletteWindow.SaveAutoHideInfo();
            }
            catch (Exception)   {}
        }

        public void UpdateAutoHideButtonImage()
        {
            if (m_PaletteWindow.AutoHide == true)
            {
                btnAutoHide.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("AutoHideOn.png"));
            }
            else
            {
                btnAutoHide.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("AutoHideOff.png"));
            }
        }

        private void btnAutoHide_MouseEnter(object sender, MouseEventArgs e)
        {
            // Moving the icon two pixels up and left gives hover feedback, and the matching leave
            // handler resets the offset to zero.
            TranslateTransform transform = new TranslateTransform(-2.0, -2.0);
            btnAutoHide.RenderTransform = transform;
        }

        private void btnAutoHide_MouseLeave(object sender, MouseEventArgs e)
        {
            TranslateTransform transform = new TranslateTransform(0.0, 0.0);
            btnAutoHide.RenderTransform = transform;
        }

        // Minimize/Maximize
        private void btnMinimize_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            Minimize();
        }

        /// <summary>
        /// This is shared by the minimize button and the title double click. The location is saved
        /// first, then the window's minimized state is flipped, and the new state is saved after
        /// the flip.
        /// </summary>
        private void Minimize()
        {
            m_PaletteWindow.ItemEditing = false;
            m_PaletteWindow.CategoryEditing = false;

            m_PaletteWindow.SaveLocationInfo();

            m_PaletteWindow.Minimize(!m_PaletteWindow.IsMinimized);
            
            m_PaletteWindow.SaveMinimizeInfo();
        }

        private void btnMinimize_MouseEnter(object sender, MouseEventArgs e)
        {
            TranslateTransform transform = new TranslateTransform(-2.0, -2.0);
            btnMinimize.RenderTransform = transform;
        }

        private void btnMinimize_MouseLeave(object sender, MouseEventArgs e)
        {
            TranslateTransform transform = new TranslateTransform(0.0, 0.0);
            btnMinimize.RenderTransform = transform;
        }

        private void btnClose_MouseEnter(object sender, MouseEventArgs e)
        {
            TranslateTransform transform = new TranslateTransform(-2.0, -2.0);
            btnClose.RenderTransform = transform;
        }

        private void btnClose_MouseLeave(object sender, MouseEventArgs e)
        {
            TranslateTransform transform = new TranslateTransform(0.0, 0.0);
            btnClose.RenderTransform = transform;
        }

        private void btnSettings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                m_PaletteWindow.ItemEditing = false;
                m_PaletteWindow.CategoryEditing = false;

                e.Handled = true;

                // The settings watcher is silenced while the dialog is open. It is turned back on
                // after the try block, so it comes back even when an exception was swallowed.
                m_PaletteWindow.SettingsFileWatcher.EnableRaisingEvents = false;

                BitmapImage image = null;

                // A preview image is used only for a Window-style palette that names a preview
                // resource DLL; otherwise the icon comes from the normal ResourceDll.
                if(m_PaletteWindow.PaletteData.PaletteDisplayStyle == (int)Advance.AdvPalette.PaletteDisplayStyle.Window && !string.IsNullOrEmpty(m_PaletteWindow.PaletteData.PreviewResourceDll))
                {
                    image = m_PaletteWindow.BitmapUtils.GetImage(m_PaletteWindow.PaletteData.Image, m_PaletteWindow.PaletteData.PreviewResourceDll, true);
                }
                else
                {
                    image = m_PaletteWindow.BitmapUtils.GetImage(m_PaletteWindow.PaletteData.Image, m_PaletteWindow.PaletteData.ResourceDll, true);
                }

                Window window = new Advance.AdvSettings.SettingsWindow(m_PaletteWindow.GeneralSettings, m_PaletteWindow.SettingsFilePath, m_PaletteWindow.DataPath, image);
                window.Owner = m_PaletteWindow;

                // Settings are reapplied only when the dialog returns true, and a cancel or close
                // leaves the window unchanged.
                if (window.ShowDialog() == true)
                {
                    m_PaletteWindow.UpdateAccordingToDefaultSettings();
                }
            }
            catch (Exception)   {}

            m_PaletteWindow.SettingsFileWatcher.EnableRaisingEvents = true;
        }

        private void btnSettings_MouseEnter(object sender, MouseEventArgs e)
        {
            TranslateTransform transform = new TranslateTransform(-2.0, -2.0);
            btnSettings.RenderTransform = transform;
        }

        private void btnSettings_MouseLeave(object sender, MouseEventArgs e)
        {
            TranslateTransform transform = new TranslateTransform(0.0, 0.0);
            btnSettings.RenderTransform = transform;
        }

        /// <summary>
        /// With auto-hide on, pointing at the title bar expands the window.
        /// </summary>
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PaletteWindow.AutoHide == true)
                {
                    m_PaletteWindow.Minimize(false);
                }
            }
            catch (Exception)   {}
        }

        public void SetWidth(double dWidth)
        {
            try
            {
                this.Width = dWidth;
                UpdateTextboxTitleWidth();
            }
            catch (Exception)   {}
        }

        /// <summary>
        /// The title gets the bar width minus each visible button panel's width and margins, minus
        /// its own margins and 2 more. For example, a width of 200 with two visible 20-wide panels,
        /// each with 2+2 margins, and title margins of 4 gives 200 - 48 - 4 - 2 = 146. Collapsed
        /// panels count as 0.
        /// </summary>
        private void UpdateTextboxTitleWidth()
        {
            if(this.ActualWidth > 0)
            {
                double dWidthButtonGroups = spGroups.Visibility == Visibility.Visible ? spGroups.ActualWidth + spGroups.Margin.Left + spGroups.Margin.Right : 0;
                double dWidthButtonSettings = spSettings.Visibility == Visibility.Visible ? spSettings.ActualWidth + spSettings.Margin.Left + spSettings.Margin.Right : 0;
                double dWidthButtonAutoHide = spAutoHide.Visibility == Visibility.Visible ? spAutoHide.ActualWidth + spAutoHide.Margin.Left + spAutoHide.Margin.Right : 0;
                double dWidthButtonMinimize = spMinimize.Visibility == Visibility.Visible ? spMinimize.ActualWidth + spMinimize.Margin.Left + spMinimize.Margin.Right : 0;
                double dWidthButtonClose = spClose.Visibility == Visibility.Visible ? spClose.ActualWidth + spClose.Margin.Left + spClose.Margin.Right : 0;

                tbTitle.Width = this.Width - dWidthButtonGroups - dWidthButtonSettings - dWidthButtonAutoHide - dWidthButtonMinimize - dWidthButtonClose - tbTitle.Margin.Left - tbTitle.Margin.Right - 2;
            }
        }

        public void SetTitle(string strTitle)
        {
            try
            {
                tbTitle.Text = strTitle;
            }
            catch (Exception)   {}
        }

        public void LeftAlignText(bool bAlignLeft)
        {
            if (bAlignLeft)
                tbTitle.TextAlignment = TextAlignment.Left;
            else
                tbTitle.TextAlignment = TextAlignment.Center;
        }

        /// <summary>
        /// The Expand image shows while the window is minimized, and the Collapse image shows
        /// otherwise.
        /// </summary>
        public void UpdateMinimizeButtonImage()
        {
            if (m_PaletteWindow.IsMinimized == true)
            {
                btnMinimize.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("Expand.png"));
            }
            else
            {
                btnMinimize.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("Collapse.png"));
            }
        }

        /// <summary>
        /// With more than two groups, a context menu lists every group except the current one, each
        /// item tagged with its group index. With exactly two groups, the click swaps straight to
        /// the other one, since 1 - 0 = 1 and 1 - 1 = 0. With one group or none, nothing happens.
        /// </summary>
        private void btnGroups_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                m_PaletteWindow.ItemEditing = false;
                m_PaletteWindow.CategoryEditing = false;

                e.Handled = true;

                Style itemStyle = (Style)this.FindResource("MenuItemStyle");
                Style contextMenuStyle = (Style)this.FindResource("ContextMenuStyle");

                if (m_PaletteWindow.PaletteData.Groups.Count > 2)
                {
                    int i = 0;

                    ContextMenu contextMenu = new ContextMenu();
                    contextMenu.Style = contextMenuStyle;

                    foreach (PaletteGroup currGroup in m_PaletteWindow.PaletteData.Groups)
                    {
                        if(i != m_PaletteWindow.CurrentGroupIndex)
                        {
                            MenuItem mi = new MenuItem();
                            mi.Header = currGroup.Name;

                            Image image = new Image();
                            image.Source = m_PaletteWindow.BitmapUtils.GetImage(currGroup.Image, m_PaletteWindow.PaletteData.ResourceDll, true);
                            image.Height = 16;
                            image.Width = 16;

                            mi.Icon = image;

                            mi.Tag = i;

                            mi.Style = itemStyle;
                            mi.Click+= new RoutedEventHandler(mi_Click);
            
                            contextMenu.Items.Add(mi);
                        }

                        i++;
                    }

                    contextMenu.IsOpen = true;
                }
                else if (m_PaletteWindow.PaletteData.Groups.Count == 2)
                {
                    ChangeGroup(1 - m_PaletteWindow.CurrentGroupIndex);
                }
            }
            catch (Exception)   {}
        }

        /// <summary>
        /// The target group index is read from the Tag that the groups menu stored, and a sender
        /// that is not a MenuItem or has no tag is ignored.
        /// </summary>
        void mi_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mi = sender as MenuItem;
                if (mi == null) return;

                if (mi.Tag == null) return;

                ChangeGroup((int)mi.Tag);
            }
            catch (Exception)   {}
        }


        /// <summary>
        /// The window switches groups first, so the icon is then read from the new CurrentGroup.
        /// </summary>
        private void ChangeGroup(int nGroupIndex)
        {
            m_PaletteWindow.ChangeGroup(nGroupIndex);

            btnGroups.Fill = new ImageBrush(m_PaletteWindow.BitmapUtils.GetImage(m_PaletteWindow.CurrentGroup.Image, m_PaletteWindow.PaletteData.ResourceDll, true));
        }

        private void btnGroups_MouseEnter(object sender, MouseEventArgs e)
        {
            TranslateTransform transform = new TranslateTransform(-2.0, -2.0);
            btnGroups.RenderTransform = transform;
        }

        private void btnGroups_MouseLeave(object sender, MouseEventArgs e)
        {
            TranslateTransform transform = new TranslateTransform(0.0, 0.0);
            btnGroups.RenderTransform = transform;
        }

        /// <summary>
        /// Only the background opacity comes from settings here, and a failure is swallowed.
        /// </summary>
        public void UpdateAccordingToDefaultSettings()
        {
            try
            {
                rcBackground.Opacity = m_PaletteWindow.GeneralSettings.PaletteTitleBarOpacity;
            }
            catch (Exception)   {}
        }

        internal void ShowSettingsButton(bool bShow)
        {
            try
            {
                // Both the button and its panel are hidden, so the panel's width drops out of the
                // title-width sum that follows.
                btnSettings.Visibility = bShow == true ? Visibility.Visible : Visibility.Collapsed;
                spSettings.Visibility = bShow == true ? Visibility.Visible : Visibility.Collapsed;

                UpdateTextboxTitleWidth();
            }
            catch (Exception)   {}
        }

        internal void ShowAutoHideButton(bool bShow)
        {
            try
            {
                btnAutoHide.Visibility = bShow == true ? Visibility.Visible : Visibility.Collapsed;
                spAutoHide.Visibility = bShow == true ? Visibility.Visible : Visibility.Collapsed;

                UpdateTextboxTitleWidth();
            }
            catch (Exception)   {}
        }

        /// <summary>
        /// A double click on the title toggles minimize just as the minimize button does.
        /// </summary>
        private void ContentControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            Minimize();
        }
    }
}
