using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FabricationPartBrowser.Modules;
using FabricationPartBrowser.ViewModels;

namespace FabricationPartBrowser.Views.Controls
{
    /// <summary>
    /// The item files tab's tree: the item folders view model's root folders, each folder's sub-folders and files
    /// under it, loaded files hidden. Its selection is the view model's tree selection.
    /// </summary>
    public class ItemFoldersTreeView : TreeView
    {
        public ItemFoldersTreeView()
        {
            SetBinding(ItemsSourceProperty, new Binding(nameof(ItemFoldersViewModel.RootFolders)));
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(Item.Name)));
            text.SetBinding(ToolTipProperty, new Binding(nameof(Item.ToolTip)));
            text.SetBinding(VisibilityProperty, new Binding(nameof(Item.ItemVisibility)));
            ItemTemplate = new HierarchicalDataTemplate { ItemsSource = new Binding(nameof(ItemFolder.Items)), VisualTree = text };
            SelectedItemChanged += (sender, e) => ViewModelStore.Instance.ItemFoldersViewModel.SelectedTreeViewItem = e.NewValue as Item;
        }
    }
}
