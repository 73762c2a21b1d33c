using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Autodesk.UI.Windows;

namespace ModelBrowser
{
    /// <summary>
    /// Tells the user they have no access to workshared cloud models: a message, whom to contact,
    /// and a help link that runs the given action.
    /// </summary>
    public class NoEntitlementWindow : ChildWindow
    {
        public NoEntitlementWindow(IntPtr parentHandler, string title, string content, string message, string linkText, Action linkAction)
        {
            SetParent(parentHandler);
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            var link = new Hyperlink(new Run(linkText));
            link.Click += (_, e) => linkAction?.Invoke();
            var ok = new Button { Content = "OK", IsDefault = true, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (_, e) => Close();
            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = content, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400, Margin = new Thickness(0, 8, 0, 8) });
            panel.Children.Add(new TextBlock(link));
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
