/*
 * Acts as the title bar of a DataPanelWindow. It drags the window, hides it on close, toggles
 * auto-hide and the minimized state, opens a modal settings dialog, and sizes the title text to
 * fit beside the buttons. The owning window passed to the constructor is read and changed through
 * its AutoHide, IsMinimized, ResizeMode and GeneralSettings members, and button images are swapped
 * to match the current state. Hovering a button shifts it two pixels up and left, and leaving puts
 * it back. Most handlers catch and ignore any exception.
 */
using System;
using Advance.AdvPalette;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Advance.AdvSettings;

namespace Advance.AdvDataPanel
{
    public partial class TitleBar : UserControl
    {
        #region Data Members
        DataPanelWindow m_DataPanelWindow;
        #endregion
        
        #region Constructor
        public TitleBar(DataPanelWindow dpw)
        {
            InitializeComponent();
            try
            {
                btnClose.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("Close.png"));
                btnSettings.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("Settings.png"));

                // The window must be stored before UpdateMinimizeButton and the AutoHide check,
                // since both read it; if either throws, the catch leaves the remaining button
                // images unset.
                m_DataPanelWindow = dpw;

                UpdateMinimizeButton();

                if (m_DataPanelWindow.AutoHide == true)
                {
                    btnAutoHide.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("AutoHideOn.png"));
                }
                else
                {
                    btnAutoHide.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("AutoHideOff.png"));
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Events
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // ResizeMode is switched to NoResize only while DragMove runs (it returns once the
                // mouse button is released), and the saved value is then restored.
                ResizeMode rm = m_DataPanelWindow.ResizeMode;
                m_DataPanelWindow.ResizeMode = ResizeMode.NoResize;
                m_DataPanelWindow.DragMove();
                m_DataPanelWindow.ResizeMode = rm;
            }
            catch (Exception)
            {
            }
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only collapses the window; it is not closed, so it can be shown again later.
                m_DataPanelWindow.Visibility = Visibility.Collapsed;
            }
            catch (Exception)
            {
            }
        }

        private void btnAutoHide_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Marking the press handled stops it from routing further up to parent elements.
                e.Handled = true;
                // The image below is chosen from the new AutoHide value after the toggle, not the
                // old one.
                m_DataPanelWindow.AutoHide = !m_DataPanelWindow.AutoHide;

                if (m_DataPanelWindow.AutoHide == true)
                {
                    btnAutoHide.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("AutoHideOn.png"));
                }
                else
                {
                    btnAutoHide.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("AutoHideOff.png"));
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnAutoHide_MouseEnter(object sender, MouseEventArgs e)
        {
            btnAutoHide.RenderTransform = new TranslateTransform(-2, -2);
        }
        private void btnAutoHide_MouseLeave(object sender, MouseEventArgs e)
        {
            btnAutoHide.RenderTransform = new TranslateTransform(0, 0);
        }
        
        private void btnMinimize_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // Toggles the window's minimized state; the same toggle runs on a title double-click.
            m_DataPanelWindow.Minimize(!m_DataPanelWindow.IsMinimized);
        }

        private void btnMinimize_MouseEnter(object sender, MouseEventArgs e)
        {
            btnMinimize.RenderTransform = new TranslateTransform(-2, -2);
        }

        private void btnMinimize_MouseLeave(object sender, MouseEventArgs e)
        {
            btnMinimize.RenderTransform = new TranslateTransform(0, 0);
        }

        private void btnClose_MouseEnter(object sender, MouseEventArgs e)
        {
            btnClose.RenderTransform = new TranslateTransform(-2, -2);
        }

        private void btnClose_MouseLeave(object sender, MouseEventArgs e)
        {
            btnClose.RenderTransform = new TranslateTransform(0, 0);
        }

        private void btnSettings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;

                // The dialog icon comes from the settings' Image, loaded through the window's
                // resource DLL name.
                System.Windows.Media.Imaging.BitmapImage biIcon = m_DataPanelWindow.BitmapUtils.GetImage(m_DataPanelWindow.GeneralSettings.Image, m_DataPanelWindow.ResourceDllName);

                Window sw = new SettingsWindow(m_DataPanelWindow.GeneralSettings, m_DataPanelWindow.SettingsFilePath, biIcon);
                sw.Owner = m_DataPanelWindow;
                // ShowDialog blocks until the modal settings window, owned by the panel, is
                // closed.
                sw.ShowDialog();
                
            }
            catch (Exception)
            {
            }
        }

        private void btnSettings_MouseEnter(object sender, MouseEventArgs e)
        {
            btnSettings.RenderTransform = new TranslateTransform(-2, -2);
        }

        private void btnSettings_MouseLeave(object sender, MouseEventArgs e)
        {
            btnSettings.RenderTransform = new TranslateTransform(0, 0);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // With auto-hide on, moving the mouse onto the title bar expands the panel.
                if (m_DataPanelWindow.AutoHide == true)
                {
                    m_DataPanelWindow.Minimize(false);
                }
            }
            catch (Exception)
            {
            }
        }

        private void ContentControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            m_DataPanelWindow.Minimize(!m_DataPanelWindow.IsMinimized);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Sets the requested width, then recomputes the title width from that value rather than
        /// waiting for layout.
        /// </summary>
        public void SetWidth(double dWidth)
        {
            try
            {
                this.Width = dWidth;
                UpdateTextboxTitleWidth();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The title gets what is left of Width after each visible button panel (its ActualWidth
        /// plus its left and right margins), the title's own margins, and 2. For example, with
        /// Width 300, four panels 20 wide with margins of 2 each (96), and title margins of 5 each:
        /// 300 - 96 - 10 - 2 = 192.
        /// </summary>
        void UpdateTextboxTitleWidth()
        {
            // Nothing is done until the control has been laid out, because the panels' ActualWidth
            // is 0 before that.
            if (this.ActualWidth > 0)
            {
                double dSettingsWidth = (spSettings.Visibility == Visibility.Visible) ? spSettings.ActualWidth + spSettings.Margin.Left + spSettings.Margin.Right : 0;
                double dAutoHideWidth = (spAutoHide.Visibility == Visibility.Visible) ? spAutoHide.ActualWidth + spAutoHide.Margin.Left + spAutoHide.Margin.Right : 0;
                double dMinimizeWidth = (spMinimize.Visibility == Visibility.Visible) ? spMinimize.ActualWidth + spMinimize.Margin.Left + spMinimize.Margin.Right : 0;
                double dCloseWidth = (spClose.Visibility == Visibility.Visible) ? spClose.ActualWidth + spClose.Margin.Left + spClose.Margin.Right : 0;
                tbTitle.Width = this.Width - dSettingsWidth - dAutoHideWidth - dMinimizeWidth - dCloseWidth
                    - tbTitle.Margin.Left - tbTitle.Margin.Right - 2;   // 1 is the width of the right border, 1 is extra safety margin
            }
        }

        public void SetTitle(string strTitle)
        {
            try
            {
                tbTitle.Text = strTitle;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows Expand when minimized and Collapse otherwise. This only reads the state, so it has
        /// to be called again after the state changes.
        /// </summary>
        public void UpdateMinimizeButton()
        {
            if (m_DataPanelWindow.IsMinimized == true)
            {
                btnMinimize.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("Expand.png"));
            }
            else
            {
                btnMinimize.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("Collapse.png"));
            }
        }

        internal void UpdateAccordingToGeneralSettings()
        {
            try
            {
                // The opacity from the settings applies only to the background rectangle, so the
                // buttons and title stay fully opaque.
                rcBackground.Opacity = m_DataPanelWindow.GeneralSettings.PaletteTitleBarOpacity;
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
