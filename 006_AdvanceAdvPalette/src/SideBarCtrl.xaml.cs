/*
 * A side panel for a PaletteWindow that shows preview text and an image, takes its colours and
 * opacities from the window's GeneralSettings, and collapses or reappears on request. The
 * constructor stores the window first, then styles the panel from its settings and hosts a
 * HideButton in the spHide panel, which starts collapsed. Minimize switches this control's
 * visibility and then asks the window to recompute its size, but does nothing while this control's
 * DuringResize flag is set. Mouse events on the bottom resize edge are passed straight to the
 * window, and grid splitter drags raise and clear the window's own DuringResize flag.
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
    /// Interaction logic for SideBarCtrl.xaml
    /// </summary>
    public partial class SideBarCtrl : UserControl
    {
        private PaletteWindow m_PaletteWindow;
        private string m_PreviewText;
        public bool IsMinimized { get; set; }

        private HideButton m_HideButton;
        /// <summary>
        /// Only Minimize reads this flag; it is cleared in the constructor and changed only through
        /// DuringResize.
        /// </summary>
        private bool m_bDuringResize;
        
        // Properties
        public bool DuringResize
        {
            get
            {
                return m_bDuringResize;
            }

            set
            {
                m_bDuringResize = value;
            }
        }

        
        public string PreviewText
        {
            get
            {
                return m_PreviewText;
            }

            set
            {
                // The field and the shown text are set together here, while the constructor writes
                // tbText directly, so the field stays null until this setter first runs.
                m_PreviewText = value;
                tbText.Text = m_PreviewText;
            }
        }

        /// <summary>
        /// Write-only: the image goes straight to rcImage and is not kept, so it cannot be read
        /// back.
        /// </summary>
        public BitmapImage PreviewImage
        {
            set
            {
                rcImage.SetImage(value);
            }
        }
        
        public SideBarCtrl(PaletteWindow pw)
        {
            InitializeComponent();

            m_PaletteWindow = pw;

            m_bDuringResize = false;

            tbText.Text = "";

            // This must come after m_PaletteWindow is assigned, because every value it applies is
            // read through that window.
            UpdateAccordingToDefaultSettings();

            spHide.Children.Clear();
            m_HideButton = new HideButton(this, m_PaletteWindow);

            spHide.Children.Add(m_HideButton);
            // Nothing in this class makes spHide visible again.
            spHide.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The two row rectangles take PaletteItemOpacity, while the main background and the image
        /// layer take the general Opacity. Colours are parsed from strings, and nothing here
        /// catches errors, so a colour string the converter rejects throws to the caller, including
        /// the constructor.
        /// </summary>
        public void UpdateAccordingToDefaultSettings()
        {
            rcBackgroundRow0.Opacity = m_PaletteWindow.GeneralSettings.PaletteItemOpacity;
            rcBackgroundRow2.Opacity = m_PaletteWindow.GeneralSettings.PaletteItemOpacity;

            rcBackground.Opacity = m_PaletteWindow.GeneralSettings.Opacity;
            rcBkgItemsImage.Opacity = m_PaletteWindow.GeneralSettings.Opacity;


            SolidColorBrush brush1 = new SolidColorBrush();
            // One brush is shared by both rows, so they always get the same item colour.
            brush1.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.PaletteItemBkgColor);
            rcBackgroundRow0.Fill = brush1;
            rcBackgroundRow2.Fill = brush1;

            SolidColorBrush brush2 = new SolidColorBrush();
            brush2.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.BkgColor);
            rcBackground.Fill = brush2;

            BitmapImage backgroundImage = m_PaletteWindow.BitmapUtils.GetImage(m_PaletteWindow.PaletteData.Image, m_PaletteWindow.PaletteData.PreviewResourceDll, true);
            // A null image leaves the existing fill of rcBkgItemsImage in place rather than
            // clearing it.
            if(backgroundImage != null) rcBkgItemsImage.Fill = new ImageBrush(backgroundImage);

            SolidColorBrush brush3 = new SolidColorBrush();
            brush3.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.TextColor);
            tbText.Foreground = brush3;
        }

        /// <summary>
        /// IsMinimized is stored before the visibility change. Only the expand path refreshes the
        /// hide button before the window resizes, and any exception is swallowed, so a failure
        /// leaves the flag and the visibility as far as they got.
        /// </summary>
        public void Minimize(bool bMinimize)
        {
            try
            {
                if (DuringResize) return;

                IsMinimized = bMinimize;

                if (!bMinimize)
                {
                    // Maximize
                    this.Visibility = Visibility.Visible;

                    m_HideButton.UpdateMinimizeButton();
                    m_PaletteWindow.RecomputeWindowSize();
                }
                else
                {
                    // Minimize
                    this.Visibility = Visibility.Collapsed;
                    m_PaletteWindow.RecomputeWindowSize();
                }
            }
            catch (Exception)   {}
        }

        public void SetWidth(double dWidth)
        {
            try
            {
                this.Width = dWidth;
            }
            catch (Exception)   {}            
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The grid is kept 5 pixels narrower than the control, for example 100 gives 95.
            // Widths below 5 give 0, so the grid is never given a negative width.
            if (this.ActualWidth >= 5)
            {
                mainGrid.Width = this.ActualWidth - 5;
            }
            else
            {
                mainGrid.Width = 0;
            }

            mainGrid.Height = this.ActualHeight;

            // At widths of 30 or less ScrollText keeps its last width. For example, a width of 100
            // gives 73.
            if(this.ActualWidth > 30)
            {
                ScrollText.Width = this.ActualWidth - 27;
            }
        }

        private void rcResizeBottom_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                m_PaletteWindow.rcResizeBottom_MouseEnter(sender, e);
            }
            catch (Exception)   {}
        }

        private void rcResizeBottom_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                m_PaletteWindow.rcResizeBottom_MouseLeave(sender, e);
            }
            catch (Exception)   {}
        }

        private void rcResizeBottom_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                m_PaletteWindow.rcResizeBottom_PreviewMouseDown(sender, e);
            }
            catch (Exception)   {}
        }

        private void GridSplitter_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // The flag set here belongs to the window, not to this control's DuringResize, which
            // Minimize checks.
            m_PaletteWindow.DuringResize = true;
        }

        private void GridSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            m_PaletteWindow.DuringResize = false;
        }
    }
}
