/*
 * Shows the window that ends a migration. The text comes from resources, red when hasErrors is set
 * and black otherwise. The link opens the given url, with any failure to open it swallowed. The
 * close button also ends the whole process.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MigrationCore
{
    /// <summary>
    /// Interaction logic for Confirm.xaml
    /// </summary>
    public partial class Confirm : Window
    {
        public Confirm(string url, bool hasErrors)
        {
            InitializeComponent();
            tbFinish.Text = hasErrors ? Properties.Resource.FinishedProcessWithErrors : Properties.Resource.FinishedProcess;
            tbFinish.Foreground = hasErrors ? Brushes.Red : Brushes.Black;

            link.RequestNavigate += (x, y) =>
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch
                {
                }
            };                       
        }      

        private void ClosePopup_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
			// Kill ends the process at once after the window closes, so nothing else runs after
			// this handler.
			System.Diagnostics.Process.GetCurrentProcess().Kill();
		}

        private void DragWindow(object sender, RoutedEventArgs e)
        {
            this.DragMove();
        }
    }
}
