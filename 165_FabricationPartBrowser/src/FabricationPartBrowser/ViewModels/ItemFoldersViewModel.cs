/*
 * Keeps a tree of the configuration's item folders and files, the set shown as loaded, and pending
 * edits held in AddedItemFiles and RemovedItemFiles until the dialog applies them. UpdateUI
 * rebuilds the tree, and with keepChanges it re-applies the pending edits over each file's model
 * state, so edits survive a rebuild. Add and Remove each cancel an opposite pending edit before
 * recording a new one, so a file is never in both lists. ClearTree disposes every folder and file
 * wrapper, so it must run before the tree is rebuilt or dropped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Autodesk.Revit.DB;
using Autodesk.Revit.WPFFramework;
using FabricationPartBrowser.Modules;

namespace FabricationPartBrowser.ViewModels
{
    /// <summary>
    /// The settings dialog's item files tab: the configuration's item folders as a tree, the files loaded in the
    /// model, and a name search over all files and folders. Files added or removed here are applied when the dialog
    /// is confirmed (only when the tab was opened, see Activated).
    /// </summary>
    public class ItemFoldersViewModel : ViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by InitControls; while it is null, UpdateUI leaves the tree empty.
        /// </summary>
        private FabricationConfiguration m_config;
        private Item m_selectedTreeViewItem;
        private Item m_selectedSearchListBoxItem;
        private ItemFile m_selectedLoadedItem;
        /// <summary>
        /// Null means that no search list is shown.
        /// </summary>
        private List<Item> m_searchItems;

        /// <summary>Set when the tab is first shown; its changes count only then.</summary>
        public bool Activated { get; set; }

        public ObservableCollection<ItemFolder> RootFolders { get; } = new ObservableCollection<ItemFolder>();
        /// <summary>
        /// Null until a tree is read and again after ClearTree; the search treats null as "nothing
        /// to search".
        /// </summary>
        public List<ItemFile> AllItemFiles { get; private set; }
        public ObservableCollection<ItemFile> LoadedItemFiles { get; } = new ObservableCollection<ItemFile>();
        /// <summary>
        /// Holds only files not loaded in the model that the user added, and Remove takes a file
        /// back out of it.
        /// </summary>
        public List<ItemFile> AddedItemFiles { get; } = new List<ItemFile>();
        /// <summary>
        /// Holds only model-loaded files that the user removed, and Add takes a file back out of
        /// it.
        /// </summary>
        public List<ItemFile> RemovedItemFiles { get; } = new List<ItemFile>();

        public ICommand AddCommand { get; }
        public ICommand RemoveCommand { get; }

        public ItemFoldersViewModel()
        {
            AddCommand = new DelegateCommand(param => AddSelectedItemFile());
            RemoveCommand = new DelegateCommand(param => RemoveSelectedLoadedItem());
        }

        public List<Item> SearchItems
        {
            get => m_searchItems;
            private set { m_searchItems = value; NotifyPropertyChanged(nameof(SearchItems)); }
        }

        public Item SelectedTreeViewItem
        {
            get => m_selectedTreeViewItem;
            set { if (value == m_selectedTreeViewItem) return; m_selectedTreeViewItem = value; NotifyPropertyChanged(nameof(SelectedTreeViewItem)); }
        }

        public Item SelectedSearchListBoxItem
        {
            get => m_selectedSearchListBoxItem;
            set { if (value == m_selectedSearchListBoxItem) return; m_selectedSearchListBoxItem = value; NotifyPropertyChanged(nameof(SelectedSearchListBoxItem)); }
        }

        public ItemFile SelectedLoadedItem
        {
            get => m_selectedLoadedItem;
            set { if (value == m_selectedLoadedItem) return; m_selectedLoadedItem = value; NotifyPropertyChanged(nameof(SelectedLoadedItem)); }
        }

        public void InitControls(FabricationConfiguration cfg)
        {
            m_config = cfg;
        }

        /// <summary>Reads the tree again (the configuration chosen in the dialog must be the model's own to list files).</summary>
        public void UpdateUI(ConfigurationEntry selectedConfig, bool keepChanges)
        {
            if (!keepChanges)
            {
                // Without keepChanges, pending edits are dropped before the state is read again.
                AddedItemFiles.Clear();
                RemovedItemFiles.Clear();
            }
            ClearTree();
            // Files are listed only when the chosen entry is available and is the same object as
            // the model's current configuration; any other choice leaves the tree empty.
            if (m_config == null || selectedConfig == null || !selectedConfig.IsAvailable || selectedConfig != ViewModelStore.Instance.ConfigurationsViewModel.CurrentConfig)
                return;
            // A fresh list is needed because ReadFolder appends every file it visits.
            AllItemFiles = new List<ItemFile>();
            foreach (FabricationItemFolder folder in m_config.GetItemFolders())
                RootFolders.Add(ReadFolder(folder, null));
            foreach (ItemFile file in AllItemFiles)
            {
                // Shown loaded if the model has the file or it was added, unless it was removed;
                // for example, a model-loaded file in RemovedItemFiles appears unloaded.
                file.IsLoaded = (file.m_itemFile.IsLoaded() || AddedItemFiles.Any(x => x.Identifier == file.Identifier))
                    && !RemovedItemFiles.Any(x => x.Identifier == file.Identifier);
                if (file.IsLoaded)
                    LoadedItemFiles.Add(file);
            }
        }

        private ItemFolder ReadFolder(FabricationItemFolder folder, ItemFolder parent)
        {
            // Builds the tree depth first, with subfolders before files within each folder, and
            // records each file in AllItemFiles as it goes.
            var item = new ItemFolder(folder, parent);
            foreach (FabricationItemFolder sub in folder.GetSubFolders())
                item.Items.Add(ReadFolder(sub, item));
            foreach (FabricationItemFile file in folder.GetItemFiles())
            {
                var itemFile = new ItemFile(file, item);
                item.Items.Add(itemFile);
                AllItemFiles.Add(itemFile);
            }
            return item;
        }

        /// <summary>
        /// Folders and files whose name holds the text (any case); folders first, then files, each by name.
        /// Blank text clears the list.
        /// </summary>
        public void SearchAllFiles(string text)
        {
            if (string.IsNullOrWhiteSpace(text) || AllItemFiles == null)
            {
                SearchItems = null;
                return;
            }
            // The text is trimmed, so " pipe " matches the same names as "pipe".
            string key = text.Trim();
            var folders = new List<Item>();
            // The folder tree is walked with an explicit stack rather than recursion, so every
            // folder is visited whatever its depth.
            var pending = new Stack<ItemFolder>(RootFolders);
            while (pending.Count > 0)
            {
                ItemFolder folder = pending.Pop();
                if (folder.Name.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                    folders.Add(folder);
                folder.ItemFolders.ForEach(pending.Push);
            }
            // Loaded files are left out of the results, since they are already listed as loaded.
            IEnumerable<Item> files = AllItemFiles.Where(x => !x.IsLoaded && x.Name.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0);
            SearchItems = folders.OrderBy(x => x.Name).Concat(files.OrderBy(x => x.Name)).ToList();
        }

        /// <summary>The item picked in the search list is shown in the tree, its folders expanded.</summary>
        public void SelectItemFromDropDown()
        {
            Item item = SelectedSearchListBoxItem;
            if (item == null)
                return;
            // Expanding the parents and setting IsSelected makes the tree show the item, and
            // closing the search list ends the pick.
            item.ExpandParent();
            item.IsSelected = true;
            SelectedTreeViewItem = item;
            SearchItems = null;
        }

        private void AddSelectedItemFile()
        {
            if (!(SelectedTreeViewItem is ItemFile file) || file.IsLoaded)
                return;
            // The next sibling is read before the file changes, so the selection can move on to it
            // afterwards.
            ItemFile next = file.NextVisibleSibling;
            // Adding a file that was pending removal just cancels that removal.
            if (!RemovedItemFiles.Remove(file))
                AddedItemFiles.Add(file);
            file.IsLoaded = true;
            LoadedItemFiles.Add(file);
            // Selection moves to the next sibling, or becomes null at the end of the folder.
            SelectedTreeViewItem = next;
            if (next != null)
                next.IsSelected = true;
        }

        /// <summary>A file the model uses can't be unloaded.</summary>
        private void RemoveSelectedLoadedItem()
        {
            ItemFile file = SelectedLoadedItem;
            if (file == null || file.IsUsed)
                return;
            // Removing a file that was pending addition just cancels that addition.
            if (!AddedItemFiles.Remove(file))
                RemovedItemFiles.Add(file);
            file.IsLoaded = false;
            LoadedItemFiles.Remove(file);
            SelectedLoadedItem = null;
        }

        public void CleanUp()
        {
            AddedItemFiles.Clear();
            RemovedItemFiles.Clear();
            ClearTree();
            // Clearing Activated means the next dialog session counts changes only after the tab
            // is shown again.
            Activated = false;
        }

        private void ClearTree()
        {
            SearchItems = null;
            SelectedTreeViewItem = null;
            SelectedSearchListBoxItem = null;
            SelectedLoadedItem = null;
            LoadedItemFiles.Clear();
            // Wrappers are disposed before the collection is cleared, because Clear does not
            // dispose them.
            foreach (ItemFolder folder in RootFolders)
                DisposeFolder(folder);
            RootFolders.Clear();
            AllItemFiles = null;
        }

        private static void DisposeFolder(ItemFolder folder)
        {
            // Subfolders are disposed first, then the folder's files, then the folder itself.
            folder.ItemFolders.ForEach(DisposeFolder);
            folder.ItemFiles.ForEach(x => x.Dispose());
            folder.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
