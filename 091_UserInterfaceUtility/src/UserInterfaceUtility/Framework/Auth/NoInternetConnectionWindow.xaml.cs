/*
 * Shows a named WPF dialog with a caller-supplied title, owned by a native parent window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using UserInterfaceUtility.Framework.Processes;
using UserInterfaceUtility.Framework.Debugging;
namespace UserInterfaceUtility.Framework.Auth
{
    /// <summary>
    /// Interaction logic for NoInternetConnectionWindow.xaml
    /// </summary>
    public partial class NoInternetConnectionWindow : Window
    {
        public NoInternetConnectionWindow(nint parentHandler, string title)
        {
            this.Name = "NoInternetConnectionWindow";
            var helper = new WindowInteropHelper(this);
            // Owning the dialog by the native handle keeps it above that window.
            helper.Owner = parentHandler;
            InitializeComponent();
            // Set after InitializeComponent so it replaces any title given in the XAML.
            this.Title = title;
        }
    }
}
