/*
 * Hosts an add button, a HideButton in its add role, inside spAddItem and paints the background
 * rectangle with the palette's item colour and opacity settings; setting IsCategory rebuilds that
 * button's menu so that it offers either the item entries or a Category entry.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace Advance.AdvPalette
{
    /// <summary>
    /// Interaction logic for NewPaletteItemCtrl.xaml
    /// </summary>
    public partial class NewPaletteItemCtrl : UserControl
    {
        private HideButton m_NewButton;
        private bool m_bIsCategory;

        /// <summary>
        /// The null check covers the constructor failing before m_NewButton is assigned.
        /// </summary>
        public bool IsCategory
        {
            get => m_bIsCategory;
            set
            {
                m_bIsCategory = value;

                if (m_NewButton != null)
                {
                    m_NewButton.UpdateContextMenu();
                }
            }
        }

        public NewPaletteItemCtrl(PaletteWindow paletteWindow)
        {
            InitializeComponent();

            try
            {
                // The HideButton constructor reads IsCategory while it is still false, so a
                // category control must set IsCategory afterwards to get the Category entry.
                m_NewButton = new HideButton(paletteWindow, this);
                spAddItem.Children.Clear();
                spAddItem.Children.Add(m_NewButton);
                spAddItem.Visibility = System.Windows.Visibility.Visible;

                rcBackground.Opacity = paletteWindow.GeneralSettings.PaletteItemOpacity;
                var scb = new SolidColorBrush();
                // An unparseable colour string throws here; the catch keeps the opacity that is
                // already applied but leaves the fill unset.
                scb.Color = (Color) ColorConverter.ConvertFromString(paletteWindow.GeneralSettings.PaletteItemBkgColor);
                rcBackground.Fill = scb;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Sets both the control and MainGrid so that the grid keeps the same size as the control.
        /// </summary>
        public void SetItemHeight(double dHeight)
        {
            Height = dHeight;
            MainGrid.Height = dHeight;
        }

        public void SetItemWidth(double dWidth)
        {
            Width = dWidth;
            MainGrid.Width = dWidth;
        }
    }
}
