/*
 * Wraps a cloud item together with its level in the hierarchy, and loads child containers through
 * a desktop connector session so accounts, projects and folders can be walked level by level. The
 * constructor works out which level the children belong to. ChildItems builds the children on
 * first read, or on every read when caching is off. The copy constructor carries over the access
 * state and the same child list.
 */
using Autodesk.DesktopConnector.API;
using System.Collections.Generic;
using System.Linq;

namespace ASBim360InteractionPlugin
{
    public class Bim360Container
    {
        private List<Bim360Container> _childItems;
        public Bim360Container(Item item, eBim360ItemType itemType)
        {
            Item = item;
            ItemType = itemType;

            // The children's level follows from this one: an account gives kProject, a project or
            // folder gives kFolder, and anything else gives kUnknown.
            SetChildItemType();
        }

        public Bim360Container(Bim360Container other)
        {
            Item = other.Item;
            ItemType = other.ItemType;
            ChildItemType = other.ChildItemType;
            FolderAccess = other.FolderAccess;
            IsFolderAccessSet = other.IsFolderAccessSet;

            // The copy shares the same list object, so children already loaded are not fetched
            // again through the copy.
            _childItems = other._childItems;
        }

        public Item Item { get; }
        public string Name { get { return Item.Name; } }

        public eFolderAccess FolderAccess { get; set; } = eFolderAccess.kNoAccess;
        public bool IsFolderAccessSet { get; set; } = false;

        public eBim360ItemType ItemType { get; set; } = eBim360ItemType.kUnknown;
        public eBim360ItemType ChildItemType { get; set; } = eBim360ItemType.kUnknown;

        public void SetChildItemType()
        {
            ChildItemType = eBim360ItemType.kUnknown;

            if (Equals(ItemType, eBim360ItemType.kAccount))
            {
                ChildItemType = eBim360ItemType.kProject;
            }

            if (Equals(ItemType, eBim360ItemType.kProject) || Equals(ItemType, eBim360ItemType.kFolder))
            {
                ChildItemType = eBim360ItemType.kFolder;
            }
        }

        public List<Bim360Container> ChildItems
        {
            get
            {
                // Fetches when nothing has been loaded yet, or on every read while the global
                // cache flag is off.
                if (_childItems == null || !Globals.UseChacheForBim360Items)
                {
                    _childItems = new List<Bim360Container>();
                    try
                    {
                        using (DesktopConnectorService conn =
                            new DesktopConnectorService())
                        {
                            foreach (var childItem in conn.GetChildFolders(Item.Id))
                            {
                                Bim360Container newContainer = new Bim360Container(childItem, ChildItemType);
                                _childItems.Add(newContainer);
                            }
                            // Children are returned sorted by Name; for example, "B" and "A" come
                            // back as "A", "B".
                            _childItems = _childItems.OrderBy(o => o.Name).ToList();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // On failure the list already assigned is kept and returned, holding any
                        // children added before the error, unsorted; with the cache flag on, it is
                        // not fetched again.
                        ExceptionsHandler.HandleException(ex);
                    }
                }
                return _childItems;
            }
        }
    }
}
