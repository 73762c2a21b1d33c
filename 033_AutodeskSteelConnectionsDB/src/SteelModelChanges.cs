using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.SteelConnectionsDB
{
    // This class contains the data structures and methods that keep track of
    // what elements the user changes. We manage the data when dealing with
    // worksharing.
    internal class SteelModelChanges
    {
        /// <summary>
        /// All four handle maps are keyed by the Revit handle string and hold the uid of the
        /// element behind that handle.
        /// </summary>
        private Dictionary<string, System.Guid> _changedItems;
        private Dictionary<string, System.Guid> _newItems;
        private Dictionary<string, System.Guid> _erasedItems;
        /// <summary>
        /// Keyed by uid; holds the first handle the element was transferred from and the latest
        /// handle it was transferred to.
        /// </summary>
        private Dictionary<System.Guid, HandleTransfer> _transferredItems;
        /// <summary>
        /// Reverse lookup from a transfer's old handle to its uid, so an erase arriving under that
        /// handle can find the transfer.
        /// </summary>
        private Dictionary<string, System.Guid> _transferredItemsOldHandleNewUid;

        internal IReadOnlyDictionary<string, System.Guid> ChangedItems
        {
            get { return _changedItems; }
        }
        internal IReadOnlyDictionary<string, System.Guid> NewItems
        {
            get { return _newItems; }
        }
        internal IReadOnlyDictionary<string, System.Guid> ErasedItems
        {
            get { return _erasedItems; }
        }
        internal IDictionary<System.Guid, HandleTransfer> TransferredItems
        {
            get { return _transferredItems; }
        }

        internal SteelModelChanges()
        {
            _changedItems = new Dictionary<string, System.Guid>();
            _newItems = new Dictionary<string, System.Guid>();
            _erasedItems = new Dictionary<string, System.Guid>();
            _transferredItems = new Dictionary<System.Guid, HandleTransfer>();
            _transferredItemsOldHandleNewUid = new Dictionary<string, System.Guid>();
        }

        internal SteelModelChanges(SteelModelChanges other)
        {
            SetFrom(other);
        }

        internal class HandleTransfer
        {
            public string oldHandle;
            public string newHandle;
        }

        // Copies the data from another instance into this instance overwriting
        // any existing data.
        internal void SetFrom(SteelModelChanges other)
        {
            if (other != null)
            {
                // The dictionaries and the HandleTransfer values are new copies. A later
                // ItemTransferred on a chained move changes newHandle in this object only.
                _changedItems = new Dictionary<string, System.Guid>(other._changedItems);
                _newItems = new Dictionary<string, System.Guid>(other._newItems);
                _erasedItems = new Dictionary<string, System.Guid>(other._erasedItems);
                _transferredItems = other._transferredItems.ToDictionary(
                    kv => kv.Key,
                    kv => new HandleTransfer()
                    {
                        oldHandle = kv.Value.oldHandle,
                        newHandle = kv.Value.newHandle
                    });
                _transferredItemsOldHandleNewUid = new Dictionary<string, System.Guid>(other._transferredItemsOldHandleNewUid);
            }
            else
            {
                _changedItems = new Dictionary<string, System.Guid>();
                _newItems = new Dictionary<string, System.Guid>();
                _erasedItems = new Dictionary<string, System.Guid>();
                _transferredItems = new Dictionary<System.Guid, HandleTransfer>();
                _transferredItemsOldHandleNewUid = new Dictionary<string, System.Guid>();
            }
        }

        // Goes through the transferred items and even up the changes of such
        // objects. When an item is transferred, it's deleted from the old file
        // and written as a new object in the new file. The item is stored with
        // both an erased item and a new item in the respective maps. Normalizing
        // goes through the transferredItems and combines the information of the
        // erased & new into a single item in the changed item map with the new
        // handle. This ensures that we are only looking for our item with the
        // new Revit handle. Lastly it clears the transferred item dictionaries.
        internal void Normalize()
        {
            // The dictionaries are not changed inside the loop, because changing a Dictionary
            // during foreach throws. Both transfer maps are cleared only after the loop.
            foreach (var pair in _transferredItems)
            {
                var uid = pair.Key;
                var oldHandle = pair.Value.oldHandle;
                var newHandle = pair.Value.newHandle;

                // A completed transfer shows up as an erase under the old handle plus a new item
                // under the new handle. Both must be present for them to fold into one change.
                if (_erasedItems.ContainsKey(oldHandle))
                {
                    _erasedItems.Remove(oldHandle);
                    if (_newItems.ContainsKey(newHandle))
                    {
                        _newItems.Remove(newHandle);
                        // The change is keyed by the new handle so later lookups only use the
                        // element's current handle.
                        _changedItems[newHandle] = uid;
                    }
                    else
                    {
                        SCAssert.Assert(
                            false, "We lost a new / transferred item");
                    }
                }
                else
                {
                    SCAssert.Assert(
                        false, "We lost an erased / transferred item");
                }
            }
            _transferredItems.Clear();
            _transferredItemsOldHandleNewUid.Clear();
        }

        // Add a transferred item to the map using its old and new object ids.
        internal void ItemTransferred(
            string strOldHandle, string strNewHandle, System.Guid uid)
        {
            HandleTransfer handles;
            // A second transfer of the same uid is a chained move. For example, A to B followed by
            // B to C leaves oldHandle A and newHandle C, so only the latest handle is kept.
            if (_transferredItems.TryGetValue(uid, out handles))
            {
                SCAssert.Assert(
                    handles.newHandle == strOldHandle, "Unexpected transferred item");
                handles.newHandle = strNewHandle;
            }
            else
            {
                _transferredItems.Add(
                    uid,
                    new HandleTransfer()
                    {
                        oldHandle = strOldHandle,
                        newHandle = strNewHandle
                    });
                // Only the first old handle is indexed; a chained move does not add its
                // intermediate handle.
                _transferredItemsOldHandleNewUid[strOldHandle] = uid;
            }
        }

        // When an element is transferred we add the old object id and the new
        // object id to two different maps that use the Revit unique ids for the
        // transferred elements (as opposed to out new uids). When completing the
        // transfer, we might find that the item was changed / erased which were
        // added to a map using the new object id as the key. It was useful to
        // have a map directly from the new object id to the unique id of the
        // transferred item (which is the old uid) so we can find the change/erase.
        // Because the new object id and new unique id will be what Revit removes
        // from these maps to commmit the changes, we also need to remove the two
        // maps that use those ids. So we remove the transferred item information
        // as Revit does when committing. This uses the old uid we created for the
        // transferred item as well as the new object id if the item contained
        // either a change or an erase.
        private void RemoveTransferInfo(System.Guid uid, string strHandle)
        {
            HandleTransfer handles;
            if (_transferredItems.TryGetValue(uid, out handles))
            {
                // A handle matching neither end belongs to some other item, so the transfer record
                // is left in place.
                if ((handles.newHandle == strHandle) || (handles.oldHandle == strHandle))
                {
                    _transferredItems.Remove(uid);
                    _transferredItemsOldHandleNewUid.Remove(handles.oldHandle);
                }
                else
                {
                    return;
                }
            }
            else
            {
                SCAssert.Assert(false, "Inconsistent transfer information??");
            }
        }

        // Adds a new item to the changed item map.
        internal void AddChangedItem(string strHandle, System.Guid uid)
        {
            // A handle already recorded as new or erased stays in that map. A change to it is not
            // recorded separately.
            var bNewOrErased = true;

            if (_newItems.ContainsKey(strHandle))
            {
                // same handle, new object id.
                _newItems[strHandle] = uid;
                bNewOrErased = false;
            }
            if (_erasedItems.ContainsKey(strHandle))
            {
                bNewOrErased = false;
            }
            if (bNewOrErased)
            {
                _changedItems[strHandle] = uid;
            }
        }

        // Adds a new item to the new item map.
        internal void AddNewItem(string strHandle, System.Guid uid)
        {
            var bCanAdd = true;

            // A new item takes over any earlier change recorded for the same handle.
            if (_changedItems.Keys.Contains(strHandle))
            {
                _changedItems.Remove(strHandle);
            }
            if (_erasedItems.Keys.Contains(strHandle))
            {
                SCAssert.Assert(false, "How could an item be new after it was erased??");
                bCanAdd = false;
            }
            // When the handle is already new, the first uid is kept and the call is ignored.
            if (bCanAdd && !_newItems.ContainsKey(strHandle))
            {
                _newItems.Add(strHandle, uid);
            }
        }

        internal void AddNewItems(Dictionary<string, System.Guid> items)
        {
            foreach (var kv in items)
            {
                // Dictionary.Add throws on a handle already in the new map, unlike AddNewItem,
                // which ignores duplicates.
                _newItems.Add(kv.Key, kv.Value);
            }
        }

        // Adds an erased item to the erased item map.
        internal void AddErasedItem(string strHandle, System.Guid uid)
        {
            if (_changedItems.Keys.Contains(strHandle))
            {
                _changedItems.Remove(strHandle);
            }
            // An item that was both added and erased in the same session cancels out, so no erased
            // entry is written for this handle.
            if (_newItems.Keys.Contains(strHandle))
            {
                _newItems.Remove(strHandle);
                // new item and erased; but the item could have been transferred
                // as well. see note above regarding handling transferred items.
                System.Guid transferredUid;
                HandleTransfer handles;
                // The new handle may come from a transfer. Erasing it must also drop the transfer
                // record, or Normalize would later look for a new item that no longer exists.
                if (_transferredItems.TryGetValue(uid, out handles))
                {
                    // Transferred. Store the erased item by its old uid / handle.
                    RemoveTransferInfo(uid, strHandle);
                    // The erase under the old handle is only retargeted to this uid if the
                    // transfer had already recorded it.
                    if (_erasedItems.ContainsKey(handles.oldHandle))
                    {
                        _erasedItems[handles.oldHandle] = uid;
                    }
                }
                else
                {
                    // Not transferred by this uid.
                    if (_transferredItemsOldHandleNewUid.TryGetValue(
                        strHandle, out transferredUid))
                    {
                        // Transferred, remove transfer info.
                        RemoveTransferInfo(transferredUid, strHandle);
                        _transferredItemsOldHandleNewUid.Remove(strHandle);
                    }
                }
            }
            else
            {
                // A plain erase is recorded even if the handle was in the changed map, which was
                // cleared above.
                _erasedItems[strHandle] = uid;
            }
        }

        // Returns true if there have been any changes to the Steel elements.
        internal bool AnyChanges()
        {
            // Transfers alone do not count as changes. They only affect the result once they are
            // reflected in the new, erased or changed maps.
            return _changedItems.Any() || _newItems.Any() || _erasedItems.Any();
        }

        // Removes an item from the erased map.
        internal void RemoveErasedItem(string strHandle)
        {
            _erasedItems.Remove(strHandle);
        }

        // Removes an item from the new item map.
        internal void RemoveNewItem(string strHandle)
        {
            _newItems.Remove(strHandle);
        }

        /// <summary>
        /// Collects the uids from all three maps. The set drops duplicates, so a uid recorded under
        /// several handles appears once.
        /// </summary>
        internal HashSet<System.Guid> GetChangedIds()
        {
            var changedIds = new HashSet<System.Guid>();
            changedIds.UnionWith(_newItems.Values);
            changedIds.UnionWith(_erasedItems.Values);
            changedIds.UnionWith(_changedItems.Values);
            return changedIds;
        }
    }
}
