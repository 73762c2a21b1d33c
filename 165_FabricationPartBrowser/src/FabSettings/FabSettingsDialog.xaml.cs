/*
 * Settings dialog that builds the configuration, route-fill and services fluid panels, places each
 * in its host element, and then initialises the shared settings view model for the document.
 * Closing the dialog and switching to or away from the fluids tab are passed to that view model,
 * which holds the dialog's state.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using FabricationPartBrowser.Models.Settings;
using FabricationPartBrowser.ViewModels;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FabSettings
{
    /// <summary>
    /// Interaction logic for FabSettingsDialog.xaml
    /// </summary>
    public partial class FabSettingsDialog : ChildWindow
    {
        /// <summary>
        /// Child panels kept for the dialog's lifetime; the configuration and fluid panels receive
        /// this dialog as their owner.
        /// </summary>
        private FabricationConfigurationUserControl m_fabricationConfigurationUserControl = null;
        private FabPartRouteFillSettingsUserControl m_fabPartRouteFillSettingsUserControl = null;
        private FabServicesFluidSettingsUserControl m_fabServiceFluidSettingsUserControl = null;

        public FabSettingsDialog(Document doc)
        {
            // InitializeComponent must run first so the named host elements exist before panels
            // are assigned to their Content.
            InitializeComponent();

            m_fabricationConfigurationUserControl = new FabricationConfigurationUserControl(doc, this);
            FabConfigurationUserControl.Content = m_fabricationConfigurationUserControl;

            m_fabPartRouteFillSettingsUserControl = new FabPartRouteFillSettingsUserControl();
            FabPartRouteFillSettingsUserControl.Content = m_fabPartRouteFillSettingsUserControl;

            m_fabServiceFluidSettingsUserControl = new FabServicesFluidSettingsUserControl(doc, this);
            FabServiceSettingsUserControl.Content = m_fabServiceFluidSettingsUserControl;

            // Runs only after all three panels are built.
            ViewModelStore.Instance.SettingsViewModel.InitControls(doc);
        }

        /// <summary>
        /// Opens contextual help for this dialog's help id and reports true.
        /// </summary>
        protected override bool OnContextHelp()
        {
            ContextualHelp contextualHelp = new(ContextualHelpType.ContextId, "HDialog_FabSettingsDlg");
            contextualHelp.Launch();
            return true;
        }


        /// <summary>
        /// Fires however the dialog closes, including ESC; this handler does not set e.Cancel, so
        /// it never stops the close.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            // handle ESC close event
            ViewModelStore.Instance.SettingsViewModel.HandleDialogClose();
        }

        private void OnFluidsTabSelected(object sender, RoutedEventArgs e)
        {
            // Forwarding happens only when the sender is a TabItem; the unselected handler below
            // uses the same guard.
            TabItem onTab = sender as TabItem;
            if(onTab != null)
            {
                ViewModelStore.Instance.SettingsViewModel.HandleFluidsTabSelected();
            }
        }

        private void OnFluidsTabUnselected(object sender, RoutedEventArgs e)
        {
            TabItem ontab = sender as TabItem;
            if (ontab != null)
            {
                ViewModelStore.Instance.SettingsViewModel.HandleFluidsTabUnselected();
            }
        }
    }
}
