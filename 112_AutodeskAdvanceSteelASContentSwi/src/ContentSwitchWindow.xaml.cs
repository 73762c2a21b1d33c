using System.Windows;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Interop;

namespace Autodesk.AdvanceSteel.ASContentSwitch
{
    /// <summary>
    /// Interaction logic for ContentSwitchWindow.xaml
    /// </summary>
    public partial class ContentSwitchWindow : Window
    {
        public ContentModel pMan = new ContentModel();

        // Content Switch window constructor
        public ContentSwitchWindow()
        {
            InitializeComponent();

            // Get data from configured contents in the system
            pMan.InitContentManagerData();

            // Initialise UI controls
            InitializeControls();
        }

        #region Message handlers

        // Initialise controls and make them using Databinding to main model
        private void InitializeControls()
        {
            // ComboBox (List of selected contents)
            this.ContentComboBox.DataContext = pMan;

            // CheckBox - Don't show again
            this.ShowCheckbox.DataContext = pMan;
        }

        // Message handlers
        private void DragWindow(object sender, RoutedEventArgs e)
        {
            // With WindowStyle None there is no title bar, so the custom header drags the window.
            this.DragMove();
        }

        private void HelpCommand(object sender, RoutedEventArgs e)
        {
            Process.Start(MainResources.HelpUrl);
        }

        // Button Cancel - Close the window without changing anything
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is written to the registry here, but bound model values may already have
            // changed.
            this.Close();
        }

        // Button OK - Store new settings and close the window
        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            // Update changes in registry
            pMan.WriteSettingsInRegistry();

            // close the windows - everything is already stored
            this.DialogResult = true;
        }
        #endregion

    }
}
