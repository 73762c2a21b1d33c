// Stands in for the design-system library's WeaveIcon: a control that shows one named icon.
using System.Windows;
using System.Windows.Controls;
using Autodesk.Weave.Wpf.Enums;

namespace Autodesk.Weave.Wpf.Controls
{
    public class WeaveIcon : Control
    {
        public static readonly DependencyProperty IconNameProperty =
            DependencyProperty.Register(nameof(IconName), typeof(WeaveIconName), typeof(WeaveIcon));

        public WeaveIconName IconName
        {
            get => (WeaveIconName)GetValue(IconNameProperty);
            set => SetValue(IconNameProperty, value);
        }
    }
}
