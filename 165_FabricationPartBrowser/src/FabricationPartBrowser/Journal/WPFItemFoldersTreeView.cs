/*
 * Journals item-file selections made in the item folders tree and replays them. AddEventHandlers
 * binds the expand, collapse and select routed events to methods by name. OnSelect pushes any
 * selected Item into the shared ItemFoldersViewModel. For ItemFile headers, it also records the
 * file identifier under JournalSelect, which finds that file again and selects it. Both paths stop
 * early when the wrapped control is not an ItemFoldersTreeView.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AddInJournalClient;
using FabricationPartBrowser.Modules;
using FabricationPartBrowser.Views.Controls;
using FabricationPartBrowser.ViewModels;
using FabricationPartBrowser.Utility;

namespace FabricationPartBrowser.Journal
{
    [JournalControl(typeof(ItemFoldersTreeView))]
    public class WPFItemFoldersTreeView : WPFJournalTreeView
    {
        /// <summary>
        /// This method must exist and register the event handlers
        /// </summary>
        public override void AddEventHandlers()
        {
            // Handlers are passed by nameof, so renaming a method keeps its registration in step.
            base.AddEventHandler(TreeViewItem.ExpandedEvent, nameof(OnExpand));
            base.AddEventHandler(TreeViewItem.CollapsedEvent, nameof(OnCollapse));
            base.AddEventHandler(TreeViewItem.SelectedEvent, nameof(OnSelect));
        }

        public void OnCollapse(object sender, RoutedEventArgs e)
        { }

        public void OnExpand(object sender, RoutedEventArgs e)
        { }

        public void OnSelect(object sender, RoutedEventArgs e)
        {
            try
            {
                var view = this.GetTreeView();
                if (view == null) { return; }
                // check if this was a TreeViewItem that was selected
                if (e.OriginalSource is not TreeViewItem selectedItem)
                    return;
                // A non-Item header is ignored. A folder-like Item still becomes the selected
                // view-model item, but only ItemFile selections below are journaled.
                if (selectedItem.Header is not Item item) return;
                var viewModel = ViewModelStore.Instance.ItemFoldersViewModel;
                viewModel.SelectedTreeViewItem = item;

                if (selectedItem.Header is not ItemFile selectedFile) return;
                var fileName = selectedFile.Identifier;
                base.Record(view, nameof(JournalSelect), fileName);
            }
            catch (Exception ex)
            {
                // Failures are written to the journal as comments instead of escaping the routed
                // event handler.
                JournalWriter.WriteComment(ex.ToString());
            }
        }

        public void JournalSelect(string fullPath)
        {
            // Replay quietly does nothing for a blank identifier, a missing file list, no match,
            // or no live tree view.
            if (string.IsNullOrWhiteSpace(fullPath))
            {
                return;
            }

            if (ViewModelStore.Instance.ItemFoldersViewModel.AllItemFiles == null) { return; }

            // Only the first file with this exact Identifier is selected if several share it.
            var itemFile = ViewModelStore.Instance.ItemFoldersViewModel.AllItemFiles.FirstOrDefault(x => x.Identifier == fullPath);
            if (itemFile == null)
            {
                return;
            }

            var view = this.GetTreeView();
            if (view == null) { return; }

            view.Focus();
            // Parents are expanded before IsSelected is set, and the view-model selection is
            // updated last to match.
            itemFile.ExpandParent();
            itemFile.IsSelected = true;
            ViewModelStore.Instance.ItemFoldersViewModel.SelectedTreeViewItem = itemFile;
        }

        /// <summary>
        /// Returns null when WPFControl is null or any other control type.
        /// </summary>
        private ItemFoldersTreeView GetTreeView()
        {
            // Identify it by actual type, which also verifies whether it is not being disposed
            if (this.WPFControl is ItemFoldersTreeView)
            {
                return this.WPFControl as ItemFoldersTreeView;
            }
            return null;
        }
    }
}
