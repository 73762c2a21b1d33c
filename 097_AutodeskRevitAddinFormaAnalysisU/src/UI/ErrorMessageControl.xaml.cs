/*
 * A WPF user control that shows an error title and message through two dependency properties, so
 * both can be bound or set in XAML. OnThemeChanged is meant to be attached to Revit's theme-change
 * event; it maps the current Revit UI theme to a Weave theme and applies it on the control's
 * dispatcher thread.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Weave.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{
    /// <summary>
    /// Interaction logic for ErrorMessageControl.xaml
    /// </summary>
    public partial class ErrorMessageControl : UserControl
    {
        /// <summary>
        /// Defaults apply whenever the host leaves these properties unset.
        /// </summary>
        public static readonly DependencyProperty TitleTextProperty =
            DependencyProperty.Register("TitleText", typeof(string), typeof(ErrorMessageControl),
                new PropertyMetadata("Wind analysis cannot be performed on Revit families."));

        public static readonly DependencyProperty MessageTextProperty =
            DependencyProperty.Register("MessageText", typeof(string), typeof(ErrorMessageControl),
                new PropertyMetadata("Switch to a project that is connected to a scenario to run wind analysis."));

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public string MessageText
        {
            get { return (string)GetValue(MessageTextProperty); }
            set { SetValue(MessageTextProperty, value); }
        }

        public ErrorMessageControl()
        {
            InitializeComponent();
        }

        private void ApplyWeaveTheme(UITheme theme)
        {
            var activeTheme = RevitThemeToWeaveTheme(theme);
            Autodesk.Weave.Wpf.Utils.ApplyTheme(this, activeTheme);
        }

        /// <summary>
        /// Light maps to the blue theme and Dark to the amber high-contrast theme; any other value
        /// falls back to blue.
        /// </summary>
        private Autodesk.Weave.Wpf.Utils.ThemeId RevitThemeToWeaveTheme(UITheme theme)
        {
            return theme switch
            {
                UITheme.Light => Autodesk.Weave.Wpf.Utils.ThemeId.offlineFormaAccDevEuaBluetheme,
                UITheme.Dark => Autodesk.Weave.Wpf.Utils.ThemeId.offlineFormaAccDevEuaAmberHighContrasttheme,
                _ => Autodesk.Weave.Wpf.Utils.ThemeId.offlineFormaAccDevEuaBluetheme
            };
        }

        /// <summary>
        /// Ignores theme changes other than the UI theme; Dispatcher.Invoke runs the update
        /// synchronously on the control's UI thread.
        /// </summary>
        public void OnThemeChanged(object? sender, ThemeChangedEventArgs e)
        {
            if (e.ThemeChangedType != ThemeType.UITheme) return;

            Dispatcher.Invoke(() => { ApplyWeaveTheme(UIThemeManager.CurrentTheme); });
        }
    }
}
