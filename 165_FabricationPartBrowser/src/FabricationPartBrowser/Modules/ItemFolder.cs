/*
 * Defines the tree model for the part browser. An abstract node carries selection, a parent link
 * and change notification, and a folder node holds a mixed collection of child folders and item
 * files. Folders build slash-joined paths by walking up the parent chain, and their filtered child
 * lists are rebuilt from a snapshot on every read. Expanding toward a node walks up the chain,
 * expanding and selecting each ancestor and starting background thumbnail loads for their files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using FabricationPartBrowser;
using FabricationPartBrowser.Properties;
using System.Threading.Tasks;
using System.Linq;

namespace FabricationPartBrowser.Modules
{
    public abstract class Item : IDisposable, INotifyPropertyChanged
    {
        public abstract string ToolTip { get; }
        public abstract string Name { get; }
        public abstract void Dispose();

        bool m_isSelected = false;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for bindings and does nothing when nobody subscribes.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                // Equal values raise nothing, so re-setting the same selection causes no binding
                // traffic.
                if (value == m_isSelected)
                {
                    return;
                }

                m_isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        public ItemFolder Parent { get; protected set; }

        protected Item(ItemFolder parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Recurses to the root, setting IsExpanded on each ancestor. Because a folder that becomes
        /// expanded also selects itself, every ancestor ends up selected too.
        /// </summary>
        public virtual void ExpandParent()
        {
            if (Parent != null)
            {
                Parent.IsExpanded = true;
                Parent.ExpandParent();
            }
        }
        /// <summary>
        /// Base nodes are always visible; ItemFile overrides this to hide loaded files.
        /// </summary>
        public virtual Visibility ItemVisibility => Visibility.Visible;
        public virtual bool IsItemFile => false;

    }

    public class ItemFolder : Item
    {
        bool m_isExpanded = false;
        internal FabricationItemFolder m_itemFolder { get; set; }

        public ItemFolder(FabricationItemFolder itemFolder, ItemFolder parent) : base(parent)
        {
            m_itemFolder = itemFolder;
            Parent = parent;
        }

        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set
            {
                if (value == m_isExpanded) return;
                m_isExpanded = value;
                // Expanding also selects this folder; collapsing leaves the selection as it is.
                if (value) IsSelected = true;
                NotifyPropertyChanged("IsExpanded");
            }
        }

        public override string Name => m_itemFolder.Name;
        public string Guid => m_itemFolder.GUID.ToString();

        public ObservableCollection<Item> Items { get; set; }
            = new ObservableCollection<Item>();


        /// <summary>
        /// Returns only item files not yet loaded, in collection order; folders are left out.
        /// </summary>
        public List<ItemFile> VisibleItemFiles
        {
            get
            {
                var itemFiles = new List<ItemFile>();
                // ToList takes a snapshot, so the filter iterates a copy rather than the live
                // collection.
                Items.ToList().ForEach(x =>
                {
                    if (x is ItemFile)
                    {
                        var itemFile = x as ItemFile;
                        if (itemFile.IsLoaded == false)
                            itemFiles.Add(itemFile);
                    }
                });

                return itemFiles;
            }
        }

        public List<ItemFolder> ItemFolders
        {
            get
            {
                var itemFolders = new List<ItemFolder>();
                Items.ToList().ForEach(x =>
                {
                    if (x is ItemFolder)
                        itemFolders.Add(x as ItemFolder);
                });

                return itemFolders;
            }
        }

        public List<ItemFile> ItemFiles
        {
            get
            {
                var itemFiles = new List<ItemFile>();
                Items.ToList().ForEach(x =>
                {
                    if (x is ItemFile)
                        itemFiles.Add(x as ItemFile);
                });
                return itemFiles;
            }
        }

        public string DropDownName
        {
            get
            {
                // If the folder name contains a slash, the last path segment no longer equals
                // Name, so the full name is appended. E.g. Name "1/2 Pipe" under Root gives path
                // "Root/1/2 Pipe", whose last segment is "2 Pipe", so the result is "Root/1/2 Pipe
                // [1/2 Pipe]".
                string dropPath = GetItemFolderPath();
                DirectoryInfo dirInfo = new DirectoryInfo(dropPath);
                string itemFolderName = dirInfo.Name;
                if (itemFolderName != Name)
                    dropPath = dropPath + " [" + Name + "]";
                return dropPath;
            }
        }
        public override string ToolTip => m_itemFolder.Name;
        public override void ExpandParent()
        {
            // base.ExpandParent calls the parent's override, so each ancestor folder also queues
            // an image load for its own files.
            base.ExpandParent();
            // Thumbnails for this folder's files load off the calling thread. The lock and cache
            // in SetImage keep repeated expansions from building an image twice.
            Task.Run(() =>
            {
                Items.ToList().ForEach(x =>
                {
                    if (x is ItemFile)
                    {
                        var itemFile = x as ItemFile;
                        itemFile.SetImage();
                    }
                });
            });
        }

        /// <summary>
        /// A root folder returns just its name; e.g. Elbows under Duct under Root gives
        /// "Root/Duct/Elbows".
        /// </summary>
        public string GetItemFolderPath()
        {
            if (Parent == null)
                return Name;

            var folderPath = Parent.GetItemFolderPath() + "/" + Name;
            return folderPath;
        }

        public override void Dispose()
        {
            // Disposes only the wrapped Revit folder, not the child items.
            m_itemFolder.Dispose();
        }
    }
}
