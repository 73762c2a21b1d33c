/*
 * Dialog that edits a color through an embedded color picker and exposes the result through its
 * color property. The constructor seeds the picker with the given color. Each picker change
 * overwrites the stored value at once. The two click handlers set DialogResult to true or false.
 */
using System.Windows;

namespace FabSettings
{
    /// <summary>
    /// Interaction logic for ColorPickerDialog.xaml
    /// </summary>
    public partial class ColorPickerDialog : Window
    {
        System.Windows.Media.Color m_color;
        public System.Windows.Media.Color color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }
        public ColorPickerDialog(System.Windows.Media.Color color)
        {
            InitializeComponent();

            m_color = color;
            colorPicker.Color = m_color;
        }

        /// <summary>
        /// Closing here leaves DialogResult unset. Because color tracks the picker live, callers
        /// should check DialogResult before trusting color after a cancel.
        /// </summary>
        private void OnButton_Ok(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnButton_Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void colorPicker_ColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            m_color = e.NewValue;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
