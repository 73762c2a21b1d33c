/*
 * Modal confirmation dialog whose Enable button stays disabled until three checkboxes are all
 * ticked. Clicking the button sets DialogResult to true, and the caller reads that as consent to
 * enable cloud worksharing.
 */
using System;
using System.Windows;

using Autodesk.Revit.DB.Extensibility;
using Autodesk.UI;
using Autodesk.UI.Windows;
using SSONETUI;
using UserInterfaceUtility.Framework;
using UserInterfaceUtility.Framework.Extensions;

namespace ModelBrowser
{
    /// <summary>
    /// Interaction logic for EnableCloudWorksharingWindow.xaml
    /// </summary>
    public partial class EnableCloudWorksharingWindow : ChildWindow
    {
        public EnableCloudWorksharingWindow(System.IntPtr parentHandler)
        {
            InitializeComponent();
            // Passes the native handle to the base ChildWindow as the dialog's parent; callers
            // supply the current process's main window.
            SetParent(parentHandler);

            //Disable the OK button until Entitlement checkbox is checked
            this.EnableButton.IsEnabled = false;
        }

        private void CheckBoxChanged(object sender, RoutedEventArgs e)
        {
            // Comparing with == true treats an unset (null) checkbox value as unchecked, so
            // unticking any one of the three boxes disables the button again.
            this.EnableButton.IsEnabled = CheckToEnsureEntitlement.IsChecked == true && CheckForSaveButtonBehavior.IsChecked == true && CheckForRestoration.IsChecked == true;
        }

        /// <summary>
        /// Handle the OnClick event of the OK button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickOKButton(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        protected override bool OnContextHelp()
        {
            Autodesk.Revit.UI.ContextualHelp help = new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.ContextId, Properties.Resources.String_EnableWorksharingHelpLinkResourceId);
            help.Launch();
            return true;
        }
    }
}
