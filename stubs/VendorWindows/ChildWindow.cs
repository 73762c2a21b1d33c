// Stand-in for the vendor's desktop window library: ChildWindow, a dialog owned by the host's main window, with a help button.
using System;
using System.Windows;
using System.Windows.Interop;

namespace Autodesk.UI.Windows
{
    public class ChildWindow : Window
    {
        /// <summary>Makes the window a child of the given native window, so that it closes and minimizes with it.</summary>
        public void SetParent(IntPtr parentHandle) => new WindowInteropHelper(this).Owner = parentHandle;

        /// <summary>Centres the window on the given native window.</summary>
        protected void CenterOnWindow(IntPtr parentHandle) => WindowStartupLocation = WindowStartupLocation.CenterOwner;

        /// <summary>Opens the window's help; true when the window handled the request.</summary>
        protected virtual bool OnContextHelp() => false;

        /// <summary>The settings the window's placement is saved in; none unless a window makes them.</summary>
        protected virtual Settings.WindowSettings CreateWindowSettings() => null;

        /// <summary>The handler of the window's help link.</summary>
        protected void OnHelpClick(object sender, RoutedEventArgs e) => OnContextHelp();
    }
}
