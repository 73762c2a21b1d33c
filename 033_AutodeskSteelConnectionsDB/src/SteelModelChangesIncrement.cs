/*
 * Tracks a batch of steel model edits as object ids split into new, changed and erased sets,
 * together with the saved object data and dynamic profile definitions needed to rebuild those
 * objects in another model. Batches are merged with AddChanges. An undo is built with
 * CalculateInverseChanges and applied with AddInverseChanges. ResolveChanges must run against the
 * source Revit document before the batch carries any object data. GetBinaryData and
 * SetFromBinaryData then store the batch in a versioned byte layout, and ApplyTo replays it on a
 * target model by registering profiles, then erasing, adding and updating objects in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AdvanceSteel.ExternalDb;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Events;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using System.IO;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Acquiring and applying model changes
    /// </summary>
    internal class SteelModelChangesIncrement : IDisposable
    {
        /// <summary>
        /// uid of changed objects
        /// </summary>
        HashSet<Guid> _changedItems;

        /// <summary>
        /// uid of new objects
        /// </summary>
        HashSet<Guid> _newItems;

        /// <summary>
        /// uid of erased objects
        /// </summary>
        HashSet<Guid> _erasedItems;

        /// <summary>
        /// object data of changed and new objects
        /// </summary>
        Dictionary<Guid, FilerObjectSaveDescriptor> _objectsData;

        /// <summary>
        /// dynamic profiles used by objects in changes collection (key is profile internal name, value is profile definition)
        /// </summary>
        Dictionary<string, ProfileType> _profilesData;

        /// <summary>
        /// unique incremenet id (changes between activity states - must be kept while activity)
        /// </summary>
        Guid _incrementId =Guid.Empty;
        /// <summary>
        /// Kept when copied with the copy constructor or loaded from a non-null buffer; every other
        /// construction path makes a new id.
        /// </summary>
        internal Guid Id
        {
            get
            {
                return _incrementId;
            }
        }
        /// <summary>
        /// The three id sets are returned as live references, not copies, so a caller that modifies
        /// them changes this increment directly.
        /// </summary>
        internal HashSet<Guid> ChangedItems
        {
            get
            {
                return _changedItems;
            }
        }
        internal HashSet<Guid> NewItems
        {
            get
            {
                return _newItems;
            }
        }
        internal HashSet<Guid> ErasedItems
        {
            get
            {
                return _erasedItems;
            }
        }

        #region -------------- constructors
        /// <summary>
        /// Empty increment with a fresh id; AnyChanges stays false until ids are added or merged
        /// in.
        /// </summary>
        internal SteelModelChangesIncrement()
        {
            _incrementId = Guid.NewGuid();
            _changedItems = new HashSet<Guid>();
            _newItems = new HashSet<Guid>();
            _erasedItems = new HashSet<Guid>();
            _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
            _profilesData = new Dictionary<string, ProfileType>();
        }
        /// <summary>
        /// Duplicate ids in newIds collapse in the set, and Guid.Empty is dropped afterwards so it
        /// never reaches handle lookups in ResolveChanges.
        /// </summary>
        internal SteelModelChangesIncrement(IEnumerable<Guid> newIds)
        {
            _incrementId = Guid.NewGuid();
            _changedItems = new HashSet<Guid>();
            _newItems = new HashSet<Guid>(newIds);
            _erasedItems = new HashSet<Guid>();
            _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
            _profilesData = new Dictionary<string, ProfileType>();
            _newItems.Remove(System.Guid.Empty);
        }
        /// <summary>
        /// A null other gives the same result as the default constructor. The sets and dictionaries
        /// are new, but the descriptor and profile objects inside them are shared with other, so
        /// disposing either increment disposes those objects for both.
        /// </summary>
        internal SteelModelChangesIncrement(SteelModelChangesIncrement other)
        {
            if (null != other)
            {
                _incrementId = other._incrementId;
                _changedItems = new HashSet<Guid>(other._changedItems);
                _newItems = new HashSet<Guid>(other._newItems);
                _erasedItems = new HashSet<Guid>(other._erasedItems);
                _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>(other._objectsData);
                _profilesData = new Dictionary<string, ProfileType>(other._profilesData);
            }
            else
            {
                _incrementId = Guid.NewGuid();
                _changedItems = new HashSet<Guid>();
                _newItems = new HashSet<Guid>();
                _erasedItems = new HashSet<Guid>();
                _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
                _profilesData = new Dictionary<string, ProfileType>();
            }
        }
        /// <summary>
        /// Normalize is called on emc before its collections are read, so emc itself is modified.
        /// Only the Values of its three collections are taken; object data and profiles stay empty
        /// until ResolveChanges fills them.
        /// </summary>
        internal SteelModelChangesIncrement(SteelModelChanges emc)
        {
            _incrementId = Guid.NewGuid();
            emc.Normalize();
            _changedItems = new HashSet<Guid>(emc.ChangedItems.Values);
            _newItems = new HashSet<Guid>(emc.NewItems.Values);
            _erasedItems = new HashSet<Guid>(emc.ErasedItems.Values);
            _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
            _profilesData = new Dictionary<string, ProfileType>();
        }
        /// <summary>
        /// Expects a buffer produced by GetBinaryData; a null buffer yields an empty increment with
        /// a new id.
        /// </summary>
        internal SteelModelChangesIncrement(Byte[] buff)
        {
            SetFromBinaryData(buff);
        }
        #endregion -------------- constructors

        /// <summary>
        /// Builds the steps that turn the merged state (initialState followed by moreChanges) back
        /// into initialState, for use with AddInverseChanges. Example: initial new={A},
        /// changed={B}; more erased={A,B,C}, changed={D}, new={E}. The result is New2Add={A},
        /// Erase2Changed={B}, Erase2Remove={C}, Changed2Remove={D} and New2Remove={E}. A null
        /// initialState is treated as empty, so every id falls into a remove list.
        /// </summary>
        internal static SteelModelChangesIncrementInverse CalculateInverseChanges(SteelModelChangesIncrement initialState, SteelModelChangesIncrement moreChanges)
        {
            SteelModelChangesIncrementInverse ret = new SteelModelChangesIncrementInverse();

            // find erased items 
            foreach (Guid uid in moreChanges._erasedItems)
            {
                // A new item that is erased later disappears from the merged state entirely, so
                // undo must add it back to new; a changed item moved into erased must move back to
                // changed.
                if (null!=initialState && initialState._newItems.Contains(uid))
                {
                    ret.New2Add.Add(uid);
                }
                else if (null != initialState && initialState._changedItems.Contains(uid))
                {
                    ret.Erase2Changed.Add(uid);
                }
                else
                {
                    ret.Erase2Remove.Add(uid);
                }
            }

            // find items to remove (former changed items)
            foreach (Guid uid in moreChanges._changedItems)
            {
                // Ids already new or changed in initialState keep that status after the merge, so
                // only ids first marked changed by moreChanges are removed on undo.
                if ((null == initialState || !initialState._newItems.Contains(uid)) &&
                    (null == initialState || !initialState._changedItems.Contains(uid)))
                {
                    ret.Changed2Remove.Add(uid);
                }
            }

            // find items to delete (previously added items)
            ret.New2Remove.UnionWith(moreChanges._newItems);

            // profile definitions
            foreach (var pd in moreChanges._profilesData)
            {
                // A profile present before the merge is put back to its earlier definition; one
                // introduced only by moreChanges is removed.
                if (null != initialState && initialState._profilesData.ContainsKey(pd.Key))
                {
                    ret.Profiles2Restore.Add(pd.Key, initialState._profilesData[pd.Key]);
                }
                else
                {
                    ret.Profiles2Remove.Add(pd.Key);
                }
            }

            // object data
            foreach (var pd in moreChanges._objectsData)
            {
                // Same restore-or-remove rule as for profiles, applied to the saved object data
                // keyed by object id.
                if (null != initialState && initialState._objectsData.ContainsKey(pd.Key))
                {
                    ret.FilerData2Restore.Add(pd.Key, initialState._objectsData[pd.Key]);
                }
                else
                {
                    ret.FilerData2Remove.Add(pd.Key);
                }
            }

            return ret;
        }

        /// <summary>
        /// Applies an inverse built by CalculateInverseChanges to this merged increment. Each
        /// assertion checks that the current state matches what the inverse expects, such as an id
        /// still being in the set it is about to leave, so a mismatched inverse is reported rather
        /// than silently applied.
        /// </summary>
        internal void AddInverseChanges(SteelModelChangesIncrementInverse moreChanges)
        {
            // check for null just in case
            if (null != moreChanges)
            {
                foreach (Guid uid in moreChanges.New2Remove)
                {
                    SCAssert.Assert(_newItems.Contains(uid), "Logic error - undo operation potential failure");
                    _newItems.Remove(uid);
                }

                // Runs after New2Remove, so an id cannot be both removed from and re-added to new
                // within one inverse.
                foreach (Guid uid in moreChanges.New2Add)
                {
                    SCAssert.Assert(!_newItems.Contains(uid), "Logic error - undo operation potential failure");
                    _newItems.Add(uid);
                }

                foreach (Guid uid in moreChanges.Changed2Remove)
                {
                    SCAssert.Assert(_changedItems.Contains(uid), "Logic error - undo operation potential failure");
                    _changedItems.Remove(uid);
                }

                // Reverses the AddChanges step that moved a changed object into erased when it was
                // deleted.
                foreach (Guid uid in moreChanges.Erase2Changed)
                {
                    SCAssert.Assert(_erasedItems.Contains(uid), "Logic error - undo operation potential failure");
                    SCAssert.Assert(!_changedItems.Contains(uid), "Logic error - undo operation potential failure");
                    _erasedItems.Remove(uid);
                    _changedItems.Add(uid);
                }

                foreach (Guid uid in moreChanges.Erase2Remove)
                {
                    SCAssert.Assert(_erasedItems.Contains(uid), "Logic error - undo operation potential failure");

                    _erasedItems.Remove(uid);
                }

                foreach (String pname in moreChanges.Profiles2Remove)
                {
                    SCAssert.Assert(_profilesData.ContainsKey(pname), "Logic error - undo operation potential failure");
                    _profilesData.Remove(pname);
                }

                // The profile must still exist, because moreChanges had written a definition under
                // the same name that is now being replaced with the earlier one.
                foreach (var pd in moreChanges.Profiles2Restore)
                {
                    SCAssert.Assert(_profilesData.ContainsKey(pd.Key), "Logic error - undo operation potential failure");
                    _profilesData[pd.Key] = pd.Value;
                }

                foreach (Guid uid in moreChanges.FilerData2Remove)
                {
                    SCAssert.Assert(_objectsData.ContainsKey(uid), "Logic error - undo operation potential failure");
                    _objectsData.Remove(uid);
                }

                // Overwrites descriptors that moreChanges replaced; the replaced descriptors are
                // not disposed here.
                foreach (var pd in moreChanges.FilerData2Restore)
                {
                    SCAssert.Assert(_objectsData.ContainsKey(pd.Key), "Logic error - undo operation potential failure");
                    _objectsData[pd.Key] = pd.Value;
                }
            }
        }

        /// <summary>
        /// Merges a later increment into this one so that the result describes both steps as one.
        /// Example: this new={A}, changed={B}; more erased={A,B}, changed={C}, new={D} gives
        /// new={D}, changed={C}, erased={B}. A was created and deleted inside the combined span, so
        /// it is dropped.
        /// </summary>
        internal void AddChanges(SteelModelChangesIncrement moreChanges)
        {
            // check for null just in case
            if (null != moreChanges)
            {
                // Erased ids are processed first, so a changed id in the same later increment is
                // checked against the updated erased set.
                foreach (Guid uid in moreChanges._erasedItems)
                {
                    // if erased from "new" then simply ignore the object
                    // otherwise set as erased
                    if (!_newItems.Remove(uid))
                    {
                        // object is erased in this operation.... if it happens to be "modified" mark it as erased only
                        _changedItems.Remove(uid);
                        _erasedItems.Add(uid);
                    }
                }

                // An id already in new stays only in new, because a newly created object is sent
                // in full anyway. Changing an id that is already erased in this increment is
                // reported as an error and ignored.
                foreach (Guid uid in moreChanges._changedItems)
                {
                    if (!_newItems.Contains(uid))
                    {
                        if (_erasedItems.Contains(uid))
                        {
                            // in one increment should be no changed AND erased... the same object...
                            SCAssert.Assert(false, "Logic error - object modified after being erased");
                        }
                        else
                        {
                            _changedItems.Add(uid);
                        }
                    }
                }

                // New ids are merged last and are not checked against erased or changed.
                _newItems.UnionWith(moreChanges._newItems);

                // only for dynamic profiles
                foreach (var pd in moreChanges._profilesData)
                {
                    // Later definitions replace earlier ones under the same key. The same rule
                    // applies to object data below.
                    _profilesData[pd.Key] = pd.Value;
                }

                // object data
                foreach (var pd in moreChanges._objectsData)
                {
                    _objectsData[pd.Key] = pd.Value;
                }
            }
        }

        /// <summary>
        /// Converts through the SteelModelChanges constructor, which normalizes moreChanges and
        /// brings ids only, no object data.
        /// </summary>
        internal void AddChanges(SteelModelChanges moreChanges)
        {
            AddChanges(new SteelModelChangesIncrement(moreChanges));
        }


        /// <summary>
        ///  version  2 bytes
        ///  incrementId             16 bytes
        ///  _erasedItems.Count      4 bytes                                     
        ///         for each _erasedItems -  16 bytes (guid)                  
        ///  _changedItems.Count     4 bytes                                     
        ///         for each _changedItems -  16 bytes (guid)                  
        ///  _newItems.Count         4 bytes                                     
        ///         for each _newItems -  16 bytes (guid)                    
        ///  _objectsData.Count       4 bytes 
        ///         for each data item -   GetNumBytes from the data item 
        ///  _profilesData.Count     4 bytes (profile data itself is not counted here)
        /// </summary>
        /// <returns>number of bytes</returns>
        internal virtual int GetNumBytes()
        {
            // Byte size of the fixed part of the layout described above, without the profile
            // bytes, which GetBinaryData adds itself. Example: 1 erased, 2 changed, 0 new ids and
            // no object data gives 2+16+12+16+32+0+4+4 = 86 bytes.
            int ret = 0;
            // version
            ret += 2; 

            // incrementId
            ret += 16;

            // counts of erased, changed and new items
            ret += 12;

            // erased items, 16 bytes each
            ret += _erasedItems.Count * 16;

            // changed items, 16 bytes each
            ret += _changedItems.Count * 16;

            // new items, 16 bytes each
            ret += _newItems.Count * 16;

            // Object data count plus each descriptor's own size; each descriptor's GetNumBytes
            // must equal what its SaveTo writes, or the fixed buffer in GetBinaryData will not
            // match.
            ret += 4;
            foreach (FilerObjectSaveDescriptor fosd in _objectsData.Values)
            {
                ret += fosd.GetNumBytes();
            }

            // Profile count only; profile definitions vary in length and are measured by writing
            // them out in GetBinaryData.
            ret += 4;

            return ret;
        }
        /// <summary>
        /// Only the id sets are checked, so an increment holding object data or profiles but no ids
        /// counts as having no changes.
        /// </summary>
        internal bool AnyChanges()
        {
            return (_erasedItems.Count > 0 || _changedItems.Count > 0 || _newItems.Count > 0);
        }
        /// <summary>
        /// Returns null when AnyChanges is false. Otherwise it writes version, id, erased, changed
        /// and new ids, object data, profile count and then profile bytes, in the order
        /// SetFromBinaryData reads them back.
        /// </summary>
        internal virtual byte[] GetBinaryData()
        {
            byte[] ret = null;
            if (AnyChanges())
            {
                int numBytes = GetNumBytes();
                MemoryStream ms = new MemoryStream();
                // Profiles are written to a scratch stream first because their size is only known
                // after saving them.
                foreach(ProfileType otype in _profilesData.Values)
                {
                    otype.SaveTo(ms);
                }
                // GetBuffer can return more capacity than was written, so Position is used as the
                // real length and only that many bytes are copied later.
                byte[] bytes = ms.GetBuffer();
                long totalWritten = ms.Position;

                SCAssert.Assert(totalWritten < int.MaxValue, "Writing too much data");

                numBytes += (int)totalWritten;
                ret = new Byte[numBytes];

                // The stream wraps the preallocated array and cannot grow, so writing more bytes
                // than GetNumBytes plus the profile length predicted throws instead of enlarging
                // the buffer.
                MemoryStream ns = new MemoryStream(ret, true);

                // version 
                ns.Write(BitConverter.GetBytes(nsVersion), 0, 2);

                // incrementId (16 byte guid - no length)
                Byte[] buff = _incrementId.ToByteArray();
                // The Guid is written as its raw 16 bytes with no length prefix; the reader relies
                // on that fixed width.
                ns.Write(buff, 0, 16);

                // Each id set is written as a 4-byte count followed by 16 bytes per id, in the
                // machine byte order BitConverter uses.
                ns.Write(BitConverter.GetBytes(_erasedItems.Count), 0, 4);
                foreach (var obj in _erasedItems)  
                {
                    ns.Write(obj.ToByteArray(), 0, 16);
                }
                ns.Write(BitConverter.GetBytes(_changedItems.Count), 0, 4);
                foreach (var obj in _changedItems)
                {
                    ns.Write(obj.ToByteArray(), 0, 16);
                }
                ns.Write(BitConverter.GetBytes(_newItems.Count), 0, 4);
                foreach (var obj in _newItems)
                {
                    ns.Write(obj.ToByteArray(), 0, 16);
                }

                ns.Write(BitConverter.GetBytes(_objectsData.Count), 0, 4);
                foreach (var obj in _objectsData.Values)
                {
                    obj.SaveTo(ns);
                }
                // The profile count comes after the object data and before the profile bytes,
                // which are appended from the scratch buffer.
                ns.Write(BitConverter.GetBytes(_profilesData.Count), 0, 4);
                ns.Write(bytes, 0, (int)totalWritten);
            }

            return ret;
        }

        /// <summary>
        /// Reads the layout written by GetBinaryData in the same order, using idx as the running
        /// offset into buff. The result replaces all current state, and existing descriptors and
        /// profiles are not disposed first.
        /// </summary>
        internal void SetFromBinaryData(Byte[] buff)
        {
            // The sets and the profile map are reset up front; _objectsData is assigned later in
            // both branches, sized from the stored count or empty.
            _changedItems = new HashSet<Guid>();
            _newItems = new HashSet<Guid>();
            _erasedItems = new HashSet<Guid>();
            _profilesData = new Dictionary<string, ProfileType>();

            if (null != buff)
            {
                int idx = 0;

                // check the version of the persisted data - in case we add more fields, objects etc. in the future
                UInt16 version = BitConverter.ToUInt16(buff, idx);
                idx += 2;
                // Newer data than nsVersion is reported; older versions are read, with the version
                // checks below skipping fields they lack.
                SCAssert.Assert(version <= nsVersion, "Bad model increment version");

                // read unique id first (required later)
                Byte[] idbytes = new Byte[16];
                Array.Copy(buff, idx, idbytes, 0, 16);
                idx += 16;
                // The increment keeps its stored id, so a reloaded increment matches the one that
                // was saved.
                _incrementId = new Guid(idbytes);

                // read erased Ids first (required later)
                int erasedCount = BitConverter.ToInt32(buff, idx);
                // Ids are read as a count followed by 16-byte blocks, reusing the same idbytes
                // array; new Guid(byte[]) copies the bytes, so reuse is fine.
                idx += 4;
                for (int i = 0; i < erasedCount; ++i)
                {
                    Array.Copy(buff, idx, idbytes, 0, 16);
                    idx += 16;
                    _erasedItems.Add(new Guid(idbytes));
                }

                // read changed Ids secondly (affected by erased data)
                int changedCount = BitConverter.ToInt32(buff, idx);
                idx += 4;
                for (int i = 0; i < changedCount; ++i)
                {
                    Array.Copy(buff, idx, idbytes, 0, 16);
                    idx += 16;
                    _changedItems.Add(new Guid(idbytes));
                }

                // read new Ids 
                int newCount = BitConverter.ToInt32(buff, idx);
                idx += 4;
                for (int i = 0; i < newCount; ++i)
                {
                    Array.Copy(buff, idx, idbytes, 0, 16);
                    idx += 16;
                    _newItems.Add(new Guid(idbytes));
                }

                // read object data
                int objectCount = BitConverter.ToInt32(buff, idx);
                idx += 4;
                // Variable-length descriptors and profiles are read through a stream over the same
                // buffer; idx is advanced by each reported read count so the stream position and
                // idx stay in step.
                MemoryStream ms = new MemoryStream(buff, false);
                ms.Position = idx;
                _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>(objectCount);
                for (int i = 0; i < objectCount; ++i)
                {
                    FilerObjectSaveDescriptor fosd = new FilerObjectSaveDescriptor();
                    int read = 0;
                    // A failed read is asserted, but the descriptor is still added under whatever
                    // Id it carries.
                    bool res = fosd.LoadFrom(ms, ref read);
                    SCAssert.Assert(res, "Error reading filer object data");
                    idx += read;
                    _objectsData.Add(fosd.Id, fosd);
                }

                // read dynamic profiles
                if (version > 5)
                {
                    // Versions up to 5 have no profile section, so no count is read for them.
                    int numProfs = BitConverter.ToInt32(buff, idx);
                    idx += 4;
                    ms.Position = idx;
                    for (int i = 0; i < numProfs; ++i)
                    {
                        int read = 0;
                        ProfileType res = ProfileType.LoadFrom(ms, out read);
                        idx += read;
                        // A profile that fails to load is reported and skipped, so the map can end
                        // up with fewer entries than numProfs.
                        if (null != res)
                        {
                            _profilesData.Add(res.InternalName, res);
                        }
                        else
                        {
                            SCAssert.Assert(false, "Error building AS (dynamic) profile");
                        }
                    }
                }

                // Only version 7 may carry an extra trailing 16-byte id, which is skipped when at
                // least 16 bytes remain.
                if (version < 8 && version > 6)
                {
                    if (buff.Length > idx)
                    {
                        if (buff.Length - idx > 15)
                        {
                            // Guid is saved here in older versions - but not used at all
                            idx += 16;
                        }
                    }
                }

                // Every byte should have been read; a leftover or shortfall means the layout and
                // the version did not match.
                SCAssert.Assert(buff.Length == idx, "Error reading increment");
            }
            else
            {
                // A null buffer gives an empty increment with a new id, like the default
                // constructor.
                _incrementId = Guid.NewGuid();
                _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
            }
        }

        // get object save descriptors for changed and new objects
        internal void ResolveChanges(Autodesk.Revit.DB.Document doc, bool bAutoResolveDependencies = false)
        {
            // Object data is rebuilt from the live model each time, so earlier descriptors are
            // dropped without being disposed. Profiles are kept and only added to.
            _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();

            // get internal (dwg) attachments - with all link data and methods SERIALIZING THE DATA TO THE SPECIFIC FORMAT to achieve the descriptors
            SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);

            // Without attachments nothing is resolved, so _objectsData stays empty and ApplyImpl
            // later reports each missing descriptor.
            if (null != attachments)
            {
                // internal access to the model open in AS
                using (FabricationReadOnlyTransaction tr = new FabricationReadOnlyTransaction(doc))
                {
                    RvtExtLink rel = attachments.RevitLink;
                    if (null != rel)
                    {
                        HashSet<Guid> deps = null;
                        // When deps is null the Get*Data helpers are never reached, because
                        // GetObjectData tests dependencies first and they write into the set
                        // without a null check.
                        if (bAutoResolveDependencies)
                        {
                            deps = new HashSet<Guid>();
                        }
                        // for each changed item get it's exchange/save data
                        foreach (Guid uid in _changedItems)
                        {
                            GetObjectData(uid, rel, deps);
                        }
                        // Relies on GetObjectData storing exactly one descriptor per changed id; a
                        // missing handle or object makes the counts differ.
                        SCAssert.Assert(_changedItems.Count == _objectsData.Count, "Changed items were not properly resolved");
                        // Changed objects are expected to have no unresolved dependencies, because
                        // any dependency found here is not added to the increment's id sets at
                        // this point.
                        if (null != deps)
                        {
                            // this is going to cause potential problems - we must take care of dependencies if auto resolve is set to false
                            // this is only test interface anyway (right now)
                            SCAssert.Assert(deps.Count == 0, "Dependencies acquired for changed objects could lead to problems");
                        }

                        // for each new item get it's exchange/save data
                        // this is not optimal - it would be quicker to go through the changes and stop once the dependencies are acquired
                        foreach (Guid uid in _newItems)
                        {
                            // Dependencies found here are kept in _objectsData, and the helpers
                            // skip ids that already have data, so each is resolved once.
                            GetObjectData(uid, rel, deps);
                        }
                        // Dependencies are added to new so that ApplyImpl creates them on the
                        // target together with the objects that need them.
                        if (null != deps)
                        {
                            // Dependencies in fact need to be included in the object changes collection
                            _newItems.UnionWith(deps);
                        }

                        // After the merge, every new or changed id should have exactly one
                        // descriptor.
                        SCAssert.Assert((_newItems.Count + _changedItems.Count) == _objectsData.Count, "New items were not properly resolved");
                    }
                    else
                    {
                        SCAssert.Assert(false, "Cannot get rvt id - we may fail to sync this change later");
                    }
                }
            }
        }

        /// <summary>
        /// Records a rule parameter set once as a dependency. The guard skips ids already in the
        /// increment or already resolved, which prevents duplicates and stops the mutual calls
        /// between connections and driven objects from looping. dependencies must be non-null.
        /// </summary>
        private void GetRuleParameterSetData(RuleParameterSet rps, RvtExtLink rel, HashSet<Guid> dependencies)
        {
            Guid objuid = rps.GetUniqueId();

            if (!_newItems.Contains(objuid) && !_changedItems.Contains(objuid) && !_objectsData.ContainsKey(objuid))
            {
                SCAssert.Assert(System.Guid.Empty != objuid, "Rule parameter set has bad uid");
                SCAssert.Assert(!_erasedItems.Contains(objuid), "Object depends on deleted rule parameter set");

                FilerObjectSaveDescriptor objData = new FilerObjectSaveDescriptor(rps, rel.ExtUidDictionary);

                _objectsData[objuid] = objData;
                dependencies.Add(objuid);
            }
        }
        /// <summary>
        /// Same pattern as the parameter set helper, but a null rule is allowed and simply ignored.
        /// </summary>
        private void GetConstructionRuleData(ConstructionRule cr, RvtExtLink rel, HashSet<Guid> dependencies)
        {
            if (null != cr)
            {
                Guid objuid = cr.GetUniqueId();

                if (!_newItems.Contains(objuid) && !_changedItems.Contains(objuid) && !_objectsData.ContainsKey(objuid))
                {
                    SCAssert.Assert(System.Guid.Empty != objuid, "Construction rule has bad uid");
                    SCAssert.Assert(!_erasedItems.Contains(objuid), "Object depends on deleted construction rule");
                    FilerObjectSaveDescriptor objData = new FilerObjectSaveDescriptor(cr, rel.ExtUidDictionary);
                    SCAssert.Assert(System.Guid.Empty != objData.Id, "Incorrect object data acquired for work-sharing");
                    _objectsData[objuid] = objData;
                    dependencies.Add(objuid);
                }
            }
        }
        /// <summary>
        /// Records a driven object and then its parameter set and rule, so rebuilding it on the
        /// target model has everything it refers to.
        /// </summary>
        private void GetPassConObjData(PassiveConstructionObject pco, RvtExtLink rel, HashSet<Guid> dependencies)
        {
            Guid objuid = pco.GetUniqueId();

            if (!_newItems.Contains(objuid) && !_changedItems.Contains(objuid) && !_objectsData.ContainsKey(objuid))
            {
                SCAssert.Assert(System.Guid.Empty != objuid, "Pass conn obj has bad uid");
                SCAssert.Assert(!_erasedItems.Contains(objuid), "Object depends on deleted passive construction object");

                FilerObjectSaveDescriptor objData = new FilerObjectSaveDescriptor(pco, rel.ExtUidDictionary);

                _objectsData[objuid] = objData;
                dependencies.Add(objuid);

                GetRuleParameterSetData(pco.ParameterSet, rel, dependencies);
                GetConstructionRuleData(pco.Rule, rel, dependencies);
            }
        }

        /// <summary>
        /// Records a connection and every non-null driven object it reports by index, each of which
        /// in turn brings its parameter set and rule.
        /// </summary>
        private void GetConnectionData(Autodesk.AdvanceSteel.Connection.Connection conn, RvtExtLink rel, HashSet<Guid> dependencies)
        {
            Guid objuid = conn.GetUniqueId();

            if (!_newItems.Contains(objuid) && !_changedItems.Contains(objuid) && !_objectsData.ContainsKey(objuid))
            {
                SCAssert.Assert(System.Guid.Empty != objuid, "Rule parameter set has bad uid");
                SCAssert.Assert(!_erasedItems.Contains(objuid), "Object depends on deleted connection");

                FilerObjectSaveDescriptor objData = new FilerObjectSaveDescriptor(conn, rel.ExtUidDictionary);

                _objectsData[objuid] = objData;
                dependencies.Add(objuid);

                // cannot be plates or fasteners
                int drivenCount = conn.NumberOfDrivenConObj;
                for (int i = 0; i < drivenCount; ++i)
                {
                    PassiveConstructionObject pco = conn.GetDrivenConObj(i);
                    if (null != pco)
                    {
                        GetPassConObjData(pco, rel, dependencies);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the object through its external handle, saves its descriptor, keeps its dynamic
        /// profile if it is a beam, and, when dependencies is given, walks rules or connections it
        /// relies on. An empty handle is asserted; a handle that yields no object is skipped
        /// without an assertion.
        /// </summary>
        private void GetObjectData(Guid uid, RvtExtLink rel, HashSet<Guid> dependencies)
        {
            string handle = rel.GetExtHandle(uid);
            if (!string.IsNullOrWhiteSpace(handle))
            {
                FilerObject fo = FilerObject.GetFilerObjectByHandle(handle);
                if (null != fo)
                {
                    FilerObjectSaveDescriptor objData = new FilerObjectSaveDescriptor(fo, rel.ExtUidDictionary);

                    // Indexing instead of Add lets a later resolve of the same id replace the
                    // earlier descriptor.
                    _objectsData[uid] = objData;

                    // check the object type id needs to secure profile data
                    Beam beam = fo as Beam;
                    // Only dynamic beam profiles are stored, because ApplyImpl registers them on
                    // the target before objects are created. The first definition seen for an
                    // internal name is kept.
                    if (null != beam)
                    {
                        ProfileType beamType = beam.GetProfType();
                        if (beamType.IsDynamic)
                        {
                            string internalName = beamType.InternalName;

                            // if necessary request profile info from the object
                            if (!_profilesData.ContainsKey(internalName))
                            {
                                _profilesData.Add(internalName, beamType);
                            }
                        }
                    }

                    // if requested gather all dependencies for proper reconstruction on the peer model
                    if (null!= dependencies)
                    {
                        // Driven objects depend on their rule and parameter set; other atomic
                        // elements depend on the connection they belong to, if any.
                        ConstructionElement cele = fo as ConstructionElement;
                        if (null != cele)
                        {
                            // rules - only related to driven objects
                            PassiveConstructionObject pcele = cele as PassiveConstructionObject;
                            if (null != pcele)
                            {
                                GetRuleParameterSetData(pcele.ParameterSet, rel, dependencies);
                                GetConstructionRuleData(pcele.Rule, rel, dependencies);
                            }
                            else
                            {
                                AtomicElement ae = cele as AtomicElement;
                                if (null != ae)
                                {
                                    Autodesk.AdvanceSteel.Connection.Connection con = ae.GetConnection();
                                    if (null != con)
                                    {
                                        GetConnectionData(con, rel, dependencies);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                SCAssert.Assert(false, "Work-sharing: object data is missing");
            }
        }

        /// <summary>
        /// Registers dynamic profiles first so that created objects can refer to them, then erases,
        /// then adds new objects, then updates changed ones. Erasing before adding keeps deleted
        /// objects out of the way of new ones.
        /// </summary>
        private void ApplyImpl(UidDictionary asDict)
        {
            bool soApped = false;

            // first ensure that the dynamic profiles exsits - this persists them in the same transaction as the objects are created
            foreach (var item in _profilesData.Values)
            {
                ProfilesManager.RegisterDynamic(item);
            }

            // first erase
            foreach (Guid uid in _erasedItems)
            {
                string handle = asDict.GetHandle(uid);
                if (!string.IsNullOrWhiteSpace(handle))
                {
                    FilerObject fo = FilerObject.GetFilerObjectByHandle(handle);
                    if (null != fo)
                    {
                        // The erase environment flag is set only for this deletion and restored
                        // afterwards, so the object's own setting is left as it was.
                        bool bDoEreeseEnvironent = fo.SkipEraseEnvironment;
                        fo.SkipEraseEnvironment = true;
                        fo.DelFromDb();
                        fo.SkipEraseEnvironment = bDoEreeseEnvironent;
                        // Tracks whether anything was actually deleted, because only deletions
                        // mark the id dictionary dirty below.
                        soApped = true;
                    }
                }
                else
                {
                    SCAssert.Assert(false, "Failed to erase needed object");
                }
            }

            // Adds and updates both go through one proxy bound to the target id dictionary, which
            // is disposed once both are done.
            using (ASModelProxy model = new ASModelProxy(asDict))
            {
                // add new objects
                if (_newItems.Count > 0 && null != _objectsData)
                {
                    // A new id without a descriptor is reported and left out, so the rest of the
                    // batch is still created.
                    List<FilerObjectSaveDescriptor> data = new List<FilerObjectSaveDescriptor>(_objectsData.Count);
                    foreach (Guid uid in _newItems)
                    {
                        FilerObjectSaveDescriptor desc;
                        if (_objectsData.TryGetValue(uid, out desc))
                        {
                            data.Add(desc);
                        }
                        else
                        {
                            SCAssert.Assert(false, "Cannot add new object - object data is missing");
                        }
                    }
                    model.AddNewObjects(data);
                }

                // update that have been changed
                if (_changedItems.Count > 0 && null != _objectsData)
                {
                    // Same rule for changed ids: any without data are reported and skipped.
                    List<FilerObjectSaveDescriptor> data = new List<FilerObjectSaveDescriptor>(_objectsData.Count);
                    foreach (Guid uid in _changedItems)
                    {
                        FilerObjectSaveDescriptor desc;
                        if (_objectsData.TryGetValue(uid, out desc))
                        {
                            data.Add(desc);
                        }
                        else
                        {
                            SCAssert.Assert(false, "Cannot apply change - object data is missing");
                        }
                    }
                    model.UpdateObjects(data);
                }
            }

            // SetDirty is called only after deletions; adds and updates do not trigger it here.
            if (soApped)
            {
                asDict.SetDirty();
            }
        }

        /// <summary>
        /// Applies the increment to a target document; with no changes, or with no database or id
        /// dictionary, nothing is done. In every path shown the method returns true.
        /// </summary>
        internal bool ApplyTo(SteelAttDocument attachments)
        {
            bool ret = true;
            if (AnyChanges())
            {
                if (null != attachments && null != attachments.Db)
                {
                    UidDictionary asDict = attachments.Db.getUidDictionary();
                    if (null != asDict)
                    {
                        // When a write transaction is already open on the Revit document the
                        // changes join it; otherwise low-level access is opened and committed just
                        // around this apply.
                        if(FabricationOnlyTransaction.IsWriteTransactionStarted(attachments.RvtDoc))
                        {
                            ApplyImpl(asDict);
                        }
                        else
                        {
                            using (DocumentAccess docAccess = SteelModelManager.Instance.GetASLowLevelModelAccess(attachments, false, false))
                            {
                                ApplyImpl(asDict);
                                docAccess.Commit();
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps only the changed ids to Revit element ids; new and erased ids are not included, and
        /// ids with no Revit element are skipped. Returns null when there are no changes or no
        /// attachments, and an empty set when only new or erased ids exist.
        /// </summary>
        public HashSet<ElementId> GetElementsToRedraw(Autodesk.Revit.DB.Document doc)
        {
            if (!AnyChanges())
                return null;
            SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
            if (attachments == null)
                return null;
            HashSet<ElementId> objectsIds = new HashSet<ElementId>();
            if (ChangedItems.Count > 0)
            {
                foreach (var inc in ChangedItems)
                {
                    ElementId elementId = attachments.RevitLink.GetRevitId(inc);
                    if (elementId != ElementId.InvalidElementId)
                        objectsIds.Add(elementId);
                }
            }
            return objectsIds;
        }

        /// <summary>
        /// Returns the live changed set, not a copy, or null when no id set has entries; it can be
        /// empty when only new or erased ids exist.
        /// </summary>
        public HashSet<Guid> GetChangedItemsGuids()
        {
            if (!AnyChanges())
                return null;
            return this.ChangedItems;
        }

        #region -------------- IDisposable        

        #region IDisposable Support
        /// <summary>
        /// Only the disposing path disposes descriptors and profiles; both paths null every
        /// collection, so any later call on this increment throws on the null fields.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if(null!= _objectsData)
                    {
                        foreach (var fsod in _objectsData.Values)
                        {
                            fsod.Dispose();
                        }
                    }
                    if (null != _profilesData)
                    {
                        foreach (var fsod in _profilesData.Values)
                        {
                            fsod.Dispose();
                        }
                    }
                }

                _objectsData = null;
                _profilesData = null;
                _changedItems = null;
                _newItems = null;
                _erasedItems = null;

                disposedValue = true;
            }
        }

        /// <summary>
        /// Runs Dispose(false), which clears references but leaves the contained descriptors and
        /// profiles for their own cleanup.
        /// </summary>
        ~SteelModelChangesIncrement()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // The finalizer is no longer needed once the contained objects have been disposed.
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion -------------- IDisposable 


        /// <summary>
        /// Format version written by GetBinaryData; SetFromBinaryData accepts this version or any
        /// lower one.
        /// </summary>
        private static ushort nsVersion = 8;
        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls
        #endregion

    }
}
