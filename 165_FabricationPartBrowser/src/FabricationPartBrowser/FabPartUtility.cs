using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FabricationPartBrowser.Views.Controls;

namespace FabricationPartBrowser
{
    /// <summary>
    /// Helpers shared by the browser's controls and models, and the browser's live controls: the service palette
    /// control whose services the buttons resolve against, and the configuration control of an open settings dialog.
    /// </summary>
    public static class FabPartUtility
    {
        public static FabServicesUserControl FabUserControl { get; set; }

        public static UserControl FabConfigControl { get; set; }

        /// <summary>Converts a GDI bitmap to a WPF image; the bitmap stays the caller's to dispose.</summary>
        public static ImageSource ChangeBitmapToImageSource(Bitmap bitmap)
        {
            if (bitmap == null)
                return null;
            IntPtr hBitmap = bitmap.GetHbitmap();
            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        /// <summary>The width a list view's columns can share: its width less the vertical scroll bar while it shows.</summary>
        public static double GetListViewWorkingWidth(ListView listView)
        {
            double scrollBarWidth = 0.0;
            ScrollViewer scrollViewer = Autodesk.UI.Windows.WindowsUtils.FindVisualChild<ScrollViewer>(listView);
            if (scrollViewer != null && scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                scrollBarWidth = SystemParameters.VerticalScrollBarWidth;
            return Math.Max(0.0, listView.ActualWidth - scrollBarWidth);
        }

        /// <summary>Runs a button's click as if the user had pressed it (so its command and journaling run too).</summary>
        public static void SimulateButtonClick(ButtonBase button)
        {
            if (button == null || !button.IsEnabled)
                return;
            button.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, button));
            if (button.Command != null && button.Command.CanExecute(button.CommandParameter))
                button.Command.Execute(button.CommandParameter);
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
    }
}
