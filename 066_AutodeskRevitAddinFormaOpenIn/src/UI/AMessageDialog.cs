/*
 * Builds a fixed-width message dialog in code: a wrapping text block above a right-aligned Close
 * button, stacked and set as the window content.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.Addin.FormaOpenIn.Properties;
using Autodesk.UI.Windows;
using Autodesk.Weave.Wpf.Enums;

namespace Autodesk.Revit.Addin.FormaOpenIn.UI
{
    /// <summary>
    /// A message dialog: a title, a status icon and a message, closed with its Close button.
    /// </summary>
    public class AMessageDialog : ChildWindow
    {
        public AMessageDialog(string title, string message, WeaveIconName icon)
        {
            Title = title;
            StatusIcon = icon;
            Width = 420;
            // Width stays at 420 while the height follows the wrapped message.
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            // IsCancel lets Escape press this button, so the Click handler closes the dialog for
            // keyboard users too.
            var close = new Button { Content = Resource.String_Close, MinWidth = 80, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 16, 0, 0) };
            close.Click += (sender, e) => Close();
            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(close);
            Content = panel;
        }

        /// <summary>
        /// Set once from the constructor; nothing in this class reads it.
        /// </summary>
        public WeaveIconName StatusIcon { get; }
    }
}
