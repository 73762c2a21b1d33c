using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.AdvanceSteel.BuildingStructure;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    /// <summary>
    /// A tree of one kind (TVType) of building-structure items, filled from the model of the active
    /// structure; at most one item is the active one.
    /// </summary>
    public class WPFTreeView : TreeView
    {
        private WPFTreeViewItem activeItem;

        public WPFTreeView()
        {
            SelectedItemChanged += (s, e) => { if (SelectedItem is WPFTreeViewItem item) LastSelectedItem = item; };
        }

        /// <summary>The item selected last; it stays when the selection is cleared.</summary>
        public WPFTreeViewItem LastSelectedItem { get; private set; }

        public TreeViewType TVType { get; set; }

        public StructuresControl StructuresControlParent { get; set; }

        public WorkPlanesControl WorkPlanesControlParent { get; set; }

        public bool CtrlPressed
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Control) != 0; }
        }

        /// <summary>The active item; setting it moves the active flag to the new item.</summary>
        public WPFTreeViewItem ActiveItem
        {
            get { return activeItem; }
            set
            {
                if (activeItem != null)
                    activeItem.RemoveStatus(TreeViewItemStatus.kActive);
                activeItem = value;
                if (activeItem != null)
                    activeItem.AddStatus(TreeViewItemStatus.kActive);
            }
        }

        /// <summary>The active item's name; empty when no item is active.</summary>
        public string ActiveItemName
        {
            get { return activeItem != null ? activeItem.TVIName : ""; }
        }

        public void ActivateItem(string name)
        {
            ActiveItem = FindItem(name);
        }

        /// <summary>The first item with this name at any depth; null when there is none.</summary>
        public WPFTreeViewItem FindItem(string name)
        {
            foreach (WPFTreeViewItem item in GetAllItems(true))
                if (item.TVIName == name)
                    return item;
            return null;
        }

        /// <summary>All items, depth first; with includeFolders false, folders are left out (their children are not).</summary>
        public List<WPFTreeViewItem> GetAllItems(bool includeFolders)
        {
            List<WPFTreeViewItem> all = new List<WPFTreeViewItem>();
            Collect(Items, includeFolders, all);
            return all;
        }

        private static void Collect(ItemCollection items, bool includeFolders, List<WPFTreeViewItem> all)
        {
            foreach (object o in items)
            {
                WPFTreeViewItem item = o as WPFTreeViewItem;
                if (item == null)
                    continue;
                if (includeFolders || !item.HasStatus(TreeViewItemStatus.kFolder))
                    all.Add(item);
                Collect(item.Items, includeFolders, all);
            }
        }

        /// <summary>Turns every item of this name on or off, in the model and in the tree.</summary>
        public void TurnItemsOnOff(string name, bool turnOn)
        {
            if (StructuresControlParent != null)
                StructuresControlParent.TurnItemOnOff(name, turnOn, TVType);
            else if (WorkPlanesControlParent != null)
                WorkPlanesControlParent.TurnWorkPlaneOnOff(name, turnOn);
            foreach (WPFTreeViewItem item in GetAllItems(false))
            {
                if (item.TVIName != name)
                    continue;
                if (turnOn)
                    item.AddStatus(TreeViewItemStatus.kOn);
                else
                    item.RemoveStatus(TreeViewItemStatus.kOn);
            }
        }

        /// <summary>Fills the tree again from the model; the active item is then the one the model marks active.</summary>
        public void Refresh()
        {
            if (TVType == TreeViewType.kStructure || TVType == TreeViewType.kStructures)
            {
                if (StructuresControlParent != null)
                    StructuresControlParent.CreateStructuresTree();
            }
            else
            {
                Utils.SynchronizeWPFTreeWithAS(this, ProjectExplorerInquirer.GetTreeRoot(ProjectExplorerInquirer.GetActiveStructureName(), TVType));
                activeItem = GetAllItems(false).Find(i => i.HasStatus(TreeViewItemStatus.kActive));
            }
        }

        /// <summary>Clearing the tree drops the active item with the rest.</summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.Action == NotifyCollectionChangedAction.Reset)
                activeItem = null;
        }
    }
}
