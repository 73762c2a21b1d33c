/*
 * Item folders panel for a fabrication configuration. The shared item folders view model supplies
 * the folder tree, search results and loaded item files, and this code turns keyboard and mouse
 * gestures into selections and simulated Add or Remove button clicks.
 */
using Autodesk.Revit.DB;
using FabricationPartBrowser;
using FabricationPartBrowser.Modules;
using FabricationPartBrowser.ViewModels;
using FabricationPartBrowser.Views.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FabSettings
{
  /// <summary>
  /// Interaction logic for ItemFoldersUserControl.xaml
  /// </summary>
  public partial class ItemFoldersUserControl : UserControl
  {
    /// <summary>
    /// Set by a key or mouse press in the search box and cleared by the next search, so focus
    /// gained without such a press does not rerun the search.
    /// </summary>
    private bool m_newFocus = false;

    public ItemFoldersUserControl(FabricationConfiguration cfg)
    {
      InitializeComponent();
      ViewModelStore.Instance.ItemFoldersViewModel.InitControls(cfg);
    }

    private void SearchTextBox_GotFocus(object sender, RoutedEventArgs e)
    {
      // The search is also skipped while the result list has no items source.
      if (!m_newFocus || SearchListBox.ItemsSource == null)
      {
        return;
      }
      m_newFocus = false;

      ViewModelStore.Instance.ItemFoldersViewModel.SearchAllFiles(SearchTextBox?.Text);
    }

    private void SearchTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      m_newFocus = true;

      // Down or Tab selects the first result, copies it into the tree selection and moves focus to
      // its container; if that container is not generated, the key is left unhandled.
      if (e.Key == Key.Down || e.Key == Key.Tab)
      {
        if (ViewModelStore.Instance.ItemFoldersViewModel.SearchItems != null)
        {
          SearchListBox.SelectedIndex = 0;
          ViewModelStore.Instance.ItemFoldersViewModel.SelectedTreeViewItem = ViewModelStore.Instance.ItemFoldersViewModel.SelectedSearchListBoxItem;

          if (!(SearchListBox.ItemContainerGenerator.ContainerFromItem(ViewModelStore.Instance.ItemFoldersViewModel.SelectedTreeViewItem) is ListBoxItem container))
          {
            return;
          }
          container.Focus();
          e.Handled = true;
        }
      }
    }

    private void SearchTextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      m_newFocus = true;
    }

    private void SearchListBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Escape takes the current dropdown entry through the view model.
      if(e.Key == Key.Escape)
      {
        ViewModelStore.Instance.ItemFoldersViewModel.SelectItemFromDropDown();
        e.Handled = true;
        return;
      }

      // Enter adds only an item file, but is marked handled either way.
      if (e.Key == Key.Enter)
      {
        if (ViewModelStore.Instance.ItemFoldersViewModel.SelectedTreeViewItem != null && ViewModelStore.Instance.ItemFoldersViewModel.SelectedTreeViewItem is ItemFile)
        {
          FabPartUtility.SimulateButtonClick(AddItemFileButton);
        }
        e.Handled = true;
      }
    }

    private void ListBoxItem_DoubleClick(object sender, MouseButtonEventArgs e)
    {
      if (!((sender as System.Windows.Controls.ListBoxItem).Content is Item item))
      { return; }

      // Double-clicking a file adds it; any other item is taken as a dropdown selection.
      if(item is ItemFile)
        FabPartUtility.SimulateButtonClick(AddItemFileButton);
      else
        ViewModelStore.Instance.ItemFoldersViewModel.SelectItemFromDropDown();
    }

    private void ListViewItem_DoubleClick(object sender, MouseButtonEventArgs e)
    {
      if (!((sender as ListViewItem)?.Content is ItemFile file))
      { return; }

      // The file is selected first so the simulated Remove click acts on it.
      ViewModelStore.Instance.ItemFoldersViewModel.SelectedLoadedItem = file;

      FabPartUtility.SimulateButtonClick(RemoveItemFileButton);
    }

    private void TreeViewItem_DoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Headers that are not item files are ignored.
      if (!((sender as TreeViewItem)?.Header is ItemFile file))
      { return; }

      ViewModelStore.Instance.ItemFoldersViewModel.SelectedTreeViewItem = file;

      FabPartUtility.SimulateButtonClick(AddItemFileButton);
    }

  }
}
