/*
 * Configuration panel of the settings dialog. On initialisation it loads the document's
 * fabrication configuration into the shared configurations view model and adds an item folders
 * panel for the same configuration. It also receives cloud download and upload outcomes and cloud
 * update events, refreshing the view model on the UI thread. Double-clicks in the service lists
 * become clicks on Add or Remove, and the sizes tab loads its folder data only when first
 * selected.
 */
using Autodesk.Revit.DB;
using FabricationPartBrowser;
using FabricationPartBrowser.Modules;
using FabricationPartBrowser.Models.Settings;
using FabricationPartBrowser.ViewModels;
using FabricationPartBrowser.Views.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FabSettings
{
  public partial class FabricationConfigurationUserControl : UserControl
  {
    private Document m_doc = null;
    private FabSettingsDialog m_settingsDialog = null;

    public FabricationConfigurationUserControl(Document doc, FabSettingsDialog dlg)
    {
      // Registers this instance as the shared panel in FabPartUtility; a later instance replaces
      // it.
      FabPartUtility.FabConfigControl = this;
      m_doc = doc;
      m_settingsDialog = dlg;

      
      InitializeComponent();
    }

    void UI_Initialized(object sender, EventArgs e)
    {
      FabricationConfiguration fabConfig = FabricationConfiguration.GetFabricationConfiguration(m_doc);
      ViewModelStore.Instance.ConfigurationsViewModel.InitControls(m_doc, fabConfig, m_settingsDialog);

      ItemFoldersContentControl.Content = new ItemFoldersUserControl(fabConfig);
    }
    /// <summary>Progress of the running cloud download or upload, written by the cloud up- and downloaders.</summary>
    public int MaxProgressValue { get; set; } = 1;
    public int CurrentProgressValue { get; set; }

    /// <summary>A cloud download ended: a downloaded configuration (path set) is listed from now on.</summary>
    public void FinishConnect(string path, bool userCancelled)
    {
      // A null path ends the download with no change; otherwise the configuration list is rebuilt
      // from the document.
      if (path != null)
        ViewModelStore.Instance.ConfigurationsViewModel.InitControls(m_doc, FabricationConfiguration.GetFabricationConfiguration(m_doc), m_settingsDialog);
    }

    /// <summary>An upload ended: its error is shown unless the user cancelled it.</summary>
    public void FinishUpload(string cloudId, string errorMsg, bool userCancelled)
    {
      if (!userCancelled && !string.IsNullOrEmpty(errorMsg))
        MessageBox.Show(errorMsg, FabricationPartBrowser.Properties.Resources.StringFabricationSettings, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public void UpdateConfigEvent(string cloudId)
    {
      // Events are ignored while the panel is hidden; the entry is matched by cloud id ignoring
      // case, and entries without a cloud id never match.
      if (!this.IsVisible)
      { return; }
      ConfigurationEntry entry = ViewModelStore.Instance.ConfigurationsViewModel.AllConfigurations.FirstOrDefault(x => x.CloudId?.Equals(cloudId, StringComparison.OrdinalIgnoreCase) ?? false);
      if (entry == null)
      { return; }
      // Dispatcher.Invoke runs the refresh synchronously on this control's thread, and the refresh
      // happens only when the matched entry is the same object as the current configuration.
      Dispatcher.Invoke(new Action(() =>
      {
        if (entry == ViewModelStore.Instance.ConfigurationsViewModel.CurrentConfig)
          ViewModelStore.Instance.ConfigurationsViewModel.UpdateCurrentConfig();
      }));
    }
    /// <summary>
    /// Walks up the visual tree from the clicked element until it reaches the list view; returns
    /// true only when an element of exact type ListViewItem lies on the way, so double-clicks on
    /// blank space are ignored.
    /// </summary>
    private bool IsClickListViewItem(ListView lv, object sender, MouseButtonEventArgs e)
    {
      DependencyObject originalSource = e.OriginalSource as DependencyObject;
      while (originalSource != null && originalSource != lv)
      {
        if (originalSource.GetType() == typeof(ListViewItem))
          return true;
        originalSource = System.Windows.Media.VisualTreeHelper.GetParent(originalSource);
      }
      return false;
    }

    private void UnloadedServicesListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      if(IsClickListViewItem(UnloadedServicesListView, sender, e))
        FabPartUtility.SimulateButtonClick(Add);
    }

    private void LoadedServicesListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      if (IsClickListViewItem(LoadedServicesListView, sender, e))
        FabPartUtility.SimulateButtonClick(Remove);
    }

    private void ModeTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Only the first selection of the sizes tab loads folder data for the selected
      // configuration; the Activated flag blocks later reloads.
      if (SizesTabItem.IsSelected && !ViewModelStore.Instance.ItemFoldersViewModel.Activated)
      {
        ViewModelStore.Instance.ItemFoldersViewModel.Activated = true;
        ViewModelStore.Instance.ItemFoldersViewModel.UpdateUI(ViewModelStore.Instance.ConfigurationsViewModel.SelectedConfig, false);
      }
    }

  }
}
