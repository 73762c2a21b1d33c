using Autodesk.OrderData;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using Autodesk.Weave.Wpf.Enums;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace OrderData.UI
{
    /// <summary>
    /// AMessageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AMessageDialog : ChildWindow
    {
        /// Determines if we use close button with action or not.
        public AMessageDialog(string title, WeaveIconName icon, string messageText, bool hasHyperLink, bool onlyCloseButton)
        {
            // Parent to the Revit main window before the XAML loads so the dialog stays owned by
            // Revit and does not fall behind its main window.
            SetParent(OrderDataApp.UIControlApp.MainWindowHandle);
            InitializeComponent();

            // Setup dialog controls based on parameters passed in
            Title = title;
            this.messageText.Text = messageText;
            statusIcon.IconName = icon;
            if(icon == WeaveIconName.StatusError)
            {
                // Error 红
                statusIcon.Foreground = new SolidColorBrush(Color.FromRgb(235, 85, 85));
            }
            else if(icon == WeaveIconName.StatusOk)
            {
                // Success 绿
                statusIcon.Foreground = new SolidColorBrush(Color.FromRgb(135, 179, 64));
            }
            else if( icon == WeaveIconName.StatusInformation)
            {
                // The information blue depends on the UI theme, so a theme change while the dialog
                // is open keeps the colour picked here.
                if(UIThemeManager.CurrentTheme == UITheme.Dark)
                {
                    // 深色的info 蓝
                    statusIcon.Foreground = new SolidColorBrush(Color.FromRgb(56, 171, 223));
                }
                else
                {
                    // 浅色的info 蓝
                    statusIcon.Foreground = new SolidColorBrush(Color.FromRgb(6, 150, 215));
                }
            }
            // Three layouts: hyperlink with a plain close button, header close button only, or
            // OK/Cancel. Exactly one set of buttons gets a click handler.
            if (hasHyperLink)
            {
                // We need to add a hyperLink below the text and the close button just occupies a position
                // which is different from the default close button
                closeButtonContainer.Visibility = Visibility.Collapsed;
                okCancleButtonContainer.Visibility = Visibility.Collapsed;
                closeButtonWithoutActionsContent.Click += OnCloseButtonClick;
                contextualDataHelper.Click += OnHelpHyperLink;
            }
            else
            {
                // We will use the buttons in the header bar rather than the below OK/Cancel/close buttons.
                Autodesk.Weave.Wpf.ElementProperties.WindowProperties.SetActionsContent(this, null);
                // The actions area was just cleared, so the close button declared inside it is
                // wired here but sits in content that was removed.
                if (onlyCloseButton)
                {
                    // We will use close button with actions instead.
                    okCancleButtonContainer.Visibility = Visibility.Collapsed;
                    closeButtonWithActionsContent.Click += OnCloseButtonClick;
                }
                else
                {
                    // Cancel button is the first button.
                    closeButtonWithoutActionsContent.Visibility = Visibility.Collapsed;
                    okButton.Click += OnOkButtonClick;
                    cancelButton.Click += OnCloseButtonClick;
                }
            }
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            // DialogResult can only be set while the window is shown as a dialog; setting false
            // tells ShowDialog callers the user cancelled.
            Window.GetWindow(this).DialogResult = false;
            Window.GetWindow(this).Close();
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            // Returning true from ShowDialog is the only way a caller can tell OK from Close or
            // Cancel.
            Window.GetWindow(this).DialogResult = true;
            Window.GetWindow(this).Close();
        }

        private void OnHelpHyperLink(object sender, RoutedEventArgs e)
        {
            // The help topic key is fixed here; the ConvertDataHelpLink resource is not used by
            // this dialog.
            var contextHlp = new ContextualHelp(ContextualHelpType.ChmFile, @"TaskDialog_ConvertToRevit_Success");
            contextHlp.Launch();
        }
    }
}
