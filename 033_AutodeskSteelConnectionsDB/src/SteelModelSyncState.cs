/*
 * Keeps per-document synchronization bookkeeping in a static dictionary keyed by Revit Document.
 * Each SteelModelSyncState holds pending handles, GUID and id sets needing refresh, per-document
 * upgrader GUIDs, and flags for operations in progress. Callers reach a state through Instance.
 * While DuringOpen or DuringLinkProjectOpen is set, Instance hands out a placeholder, so work
 * recorded before DocumentOpened is not lost; DocumentOpened then registers that placeholder under
 * the real document. Remove drops a host together with the documents linked into it. When a lookup
 * throws, entries whose Document is no longer valid are purged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.SteelConnections.ASRvtFamilyMapping;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// For a given Revit document, this class stores the database synchronization state - 
    /// i.e. the list of objects pending update from the database, the list of objects
    /// pending update to the database, etc.
    /// </summary>
    class SteelModelSyncState 
    {
        /// <summary>
        /// Created in the constructor and only readable from outside, so each state keeps its own
        /// mapping helper for its whole life.
        /// </summary>
        internal FamilyMappingUtils MappingUtils { get; private set; }

        //This is the currently saved state associated with a document being opened
        //It becomes the correct state after the new Document has been added 
        //to the dictionary of states.
        static private SteelModelSyncState _stateForDocBeingOpened = null;

        /// <summary>
        /// Counterpart of _stateForDocBeingOpened for a linked document being opened; Instance
        /// creates it on demand, and DocumentOpened registers it and resets it to null.
        /// </summary>
        static private SteelModelSyncState _stateForLinkedDocBeingOpened = null;

        //These states apply to the documents in this TC
        static private Dictionary<Document, SteelModelSyncState> _states = new Dictionary<Document, SteelModelSyncState>();
        /// <summary>
        /// Built lazily by GetLinkedProjects from RvtDoc's link instances and returned as-is on
        /// every later call.
        /// </summary>
        HashSet<Document> _linkedDocuments = null;

        /// <summary>
        /// These three flags are static, so they describe the whole process rather than one
        /// document; Instance reads them to decide whether a missing dictionary entry is expected.
        /// </summary>
        static private bool _bDuringOpen = false;         
        static private bool _bDuringLinkProjectOpen = false;  
        static private bool _bDuringClose = false;        
        /// <summary>
        /// Sets keep each handle or id once; the list getters hand out copies rather than the sets
        /// themselves.
        /// </summary>
        private HashSet<string> _delayedObjects = new HashSet<string>();
        private HashSet<Guid> _elementIdsRequiringRefresh = new HashSet<Guid>();
        private HashSet<ElementId> _connIdsRequiringRefresh = new HashSet<ElementId>();
        /// <summary>
        /// Keyed by Document; when a lookup throws, RemoveInvalidDocDWGUpgraders rebuilds it
        /// without the entries whose document is no longer valid.
        /// </summary>
        private Dictionary<Document, IList<Guid>> _upgraders = new Dictionary<Document, IList<Guid>>();

        private HashSet<string> _updateObjects = new HashSet<string>();
        /// <summary>
        /// SetChangesFromAS replaces this reference with the caller's set object, so
        /// ClearChangesFromAS empties that same object the caller passed in.
        /// </summary>
        private HashSet<Guid> _changesFromAS = new HashSet<Guid>();
        /// <summary>
        /// Filled only through AddRevitLinkInstance, which keeps instances whose link document is
        /// this state's own document.
        /// </summary>
        private HashSet<RevitLinkInstance> _linkInstances = new HashSet<RevitLinkInstance>();

        private Document RvtDoc { get; set; }

        /// <summary>
        /// Private, so states come only from Add, Instance or DocumentOpened. DuringDragging is not
        /// assigned here and starts at false.
        /// </summary>
        private SteelModelSyncState()
        {
            ElementsToIgnoreEventsFor = new HashSet<Guid>();
            DuringCopy = false;
            DuringPaste = false;
            DuringAddEnts = false;
            DuringSTC = false;
            DuringSCHUpgrade = false;
            ForceSyncExecution = false;

            MappingUtils = new FamilyMappingUtils();
        }

        internal void AddDelayedObject(string handle)
        {
            // Null or empty handles are ignored, and a repeated handle is kept once.
            if (!string.IsNullOrEmpty(handle) && !_delayedObjects.Contains(handle))
            {
                _delayedObjects.Add(handle);
            }
        }

        internal IReadOnlyList<string> DelayedObjects
        {
            // Returns a snapshot list, so a caller can iterate it while handles are added or the
            // set is cleared.
            get { return _delayedObjects.ToList(); }
        }

        internal void ClearDelayedObjects()
        {
            _delayedObjects.Clear();
        }

        internal void SetChangesFromAS(HashSet<Guid> objects)
        {
            _changesFromAS = objects;
        }

        internal HashSet<Guid> ChangesFromAS
        {
            get { return _changesFromAS; }
        }

        internal void ClearChangesFromAS()
        {
            _changesFromAS.Clear();
        }

        internal void AddUpdateObject(string handle)
        {
            if (!string.IsNullOrEmpty(handle) && !_updateObjects.Contains(handle))
            {
                _updateObjects.Add(handle);
            }
        }

        internal IReadOnlyList<string> UpdateObjects
        {
            get { return _updateObjects.ToList(); }
        }

        internal void ClearUpdateObjects()
        {
            _updateObjects.Clear();
        }

        /// <summary>
        /// Never creates a state: it returns null for a null document or one without an entry.
        /// Instance builds on it with placeholder and fallback logic.
        /// </summary>
        static public SteelModelSyncState GetState(Document doc)
        {
            SteelModelSyncState state = null;

            if (doc != null)
            {
                bool NeedToRemoveFirst = false;
                try
                {
                    // The catch covers a lookup that throws, which the comment below attributes to
                    // a document that has become invalid.
                    _states.TryGetValue(doc, out state);
                }
                catch (System.Exception)
                {
                    //The doc may have become invalid - client may have opened a new file.
                    RemoveInvalidStatesEntries();
                    NeedToRemoveFirst = true;
                }
                // Invalid keys have been purged, so the lookup is retried once; a second failure
                // only raises an assertion and leaves state as the lookup left it.
                if (NeedToRemoveFirst)
                {
                    try
                    {
                        _states.TryGetValue(doc, out state);
                    }
                    catch (Exception e)
                    {
                        SCAssert.Assert(false, e);
                    }
                }
            }

            return state;
        }

        /// <summary>
        /// Checks run in order: the dictionary entry, then the linked-document placeholder, then
        /// the host placeholder, then a throwaway state. For example, while a host opens with
        /// DuringOpen true and no entry yet, the first call creates _stateForDocBeingOpened. Later
        /// calls return that same object until DocumentOpened stores it under the document.
        /// </summary>
        internal static SteelModelSyncState Instance(Document doc)
        {
            SteelModelSyncState state = GetState(doc);
            
            if (state == null && DuringLinkProjectOpen && doc.IsLinked)
            {
                //If the dict does not contain the doc and we are in the middle of opening a
                //linked project, this is the pre-computed state available since doc does not
                //pass validity tests.               
                if (_stateForLinkedDocBeingOpened == null)
                {
                    _stateForLinkedDocBeingOpened = new SteelModelSyncState();
                }
                state = _stateForLinkedDocBeingOpened;
            }
            
            if (state == null && DuringOpen && !doc.IsLinked)
            {
                //If the dict does not contain the doc and we are in the middle of opening a
                //document, this is the pre-computed state available since doc does not
                //pass validity tests.
                if (_stateForDocBeingOpened == null)
                {
                    _stateForDocBeingOpened = new SteelModelSyncState();
                }
                state = _stateForDocBeingOpened;
            }

            // This fallback state is not stored anywhere, so anything written to it is gone once
            // the caller drops it; the assertion is skipped only while DuringClose is set.
            if (state == null)
            {
                if (!DuringClose)
                {
                    SCAssert.Assert(false, "Trying to access non-existing state for document ");
                }   
                state = new SteelModelSyncState();                
            }

            return state;
        }

        /// <summary>
        /// Linked documents' states are removed together with the host's. Calling this for a doc
        /// without a state only removes the doc's own entry, if any.
        /// </summary>
        internal static void Remove(Document doc)
        {
            // Must run before the host entry is removed, because GetState needs the host state to
            // find its links.
            HashSet<Document> linkedDocuments = GetState(doc)?.GetLinkedProjects() ?? new HashSet<Document>();
            foreach (Document linkedDoc in linkedDocuments)
            {
                _states.Remove(linkedDoc);
            }
            // The host entry is removed after its links.
            _states.Remove(doc);
        }

        internal static bool HasStateFor(Document doc)
        {
            return _states.ContainsKey(doc);
        }

        /// <summary>
        /// Does nothing when the document already has an entry. Unlike DocumentOpened, it ignores
        /// any placeholder and binds a brand-new state to the document.
        /// </summary>
        internal static void Add(Document doc)
        {
            SteelModelSyncState state = GetState(doc);
            if (state == null)
            {
                state = new SteelModelSyncState();
                state.RvtDoc = doc;
                _states.Add(doc, state);
            }
        }

        /// <summary>
        /// Registers the state for a just-opened document and consumes the matching placeholder, so
        /// flags and handles recorded through Instance during the open carry over.
        /// </summary>
        internal static void DocumentOpened(Document doc)
        {
            if(HasStateFor(doc))
            {
                return;
            }
            // The linked branch runs only in the primary process; elsewhere a linked document
            // takes the host branch and consumes _stateForDocBeingOpened instead.
            if (Revit.ApplicationServices.Application.IsPrimaryProcess() && doc.IsLinked)
            {
                if (HasStateFor(doc))
                {
                    string title = doc.Title;
                    SCAssert.Assert(false, "Newly opened linked document " + title + " already has a state");
                }
                else if (_stateForLinkedDocBeingOpened != null)
                {
                    _stateForLinkedDocBeingOpened.RvtDoc = doc;
                    _states.Add(doc, _stateForLinkedDocBeingOpened);
                }
                else
                {
                    Add(doc);
                }
                // Cleared on every path, so the next linked open starts with no placeholder.
                _stateForLinkedDocBeingOpened = null;
            }
            else
            {
                if (HasStateFor(doc))
                {
                    string title = doc.Title;
                    SCAssert.Assert(false, "Newly opened document " + title + " already has a state");
                }
                else if (_stateForDocBeingOpened != null)
                {
                    _stateForDocBeingOpened.RvtDoc = doc;
                    _states.Add(doc, _stateForDocBeingOpened);
                }
                else
                {
                    Add(doc);
                }
                // Same for host documents: the next open gets a fresh placeholder from Instance.
                _stateForDocBeingOpened = null;
            }

        }

        /// <summary>
        /// Discards the placeholder of the given kind without registering it; the next Instance
        /// call during an open creates a new one.
        /// </summary>
        internal static void ResetStateForDocBeingOpened(bool isLinkedDoc)
        {
            if (isLinkedDoc)
            {
                _stateForLinkedDocBeingOpened = null;
            }
            else
            {
                _stateForDocBeingOpened = null;
            }
        }

        /// <summary>
        /// Shared by all states; Instance and AddConnectionIdRequiringRefresh both read it.
        /// </summary>
        internal static bool DuringOpen
        {
            get { return _bDuringOpen; }
            set { _bDuringOpen = value; }
        }

        internal static bool DuringLinkProjectOpen
        {
            get { return _bDuringLinkProjectOpen; }
            set { _bDuringLinkProjectOpen = value; }
        }

        internal static bool DuringClose
        {
            get { return _bDuringClose; }
            set { _bDuringClose = value; }
        }

        internal HashSet<Guid> ElementsToIgnoreEventsFor { get; set; }
        internal bool DuringCopy { get; set; }
        internal bool DuringPaste { get; set; }
        internal bool DuringDragging { get; set; }
        internal bool ForceSyncExecution { get; set; }
        internal bool DuringSCHUpgrade { get; set; }

        /// <summary>
        /// Returns null for a GUID that has no entry in the table.
        /// </summary>
        internal static System.Action<Document> GetUpgraderMethod(Guid uid)
        {
            if (_mapRvtUpgraderGuid2Upgrader.ContainsKey(uid))
            {
                return _mapRvtUpgraderGuid2Upgrader[uid];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Static table from upgrader GUID to an action that takes a Document. Some entries are
        /// wrapped by RVTOpenCtxUpgraderDecorator.GetUpgrader before being stored.
        /// </summary>
        internal static Dictionary<Guid, System.Action<Document>> _mapRvtUpgraderGuid2Upgrader =
            new Dictionary<Guid, System.Action<Document>>()
            {
                {   Guid.Parse("02EB4DCA-B394-4286-A993-49EA41587136"),
                    DwgUpgraders.UpgradeGraphicsCache_HoleBodiesTags
                },
                {   Guid.Parse("D12D1707-C22A-4D80-98B3-F831E217F1AA"),
                    RVTOpenCtxUpgraderDecorator.GetUpgrader(DwgUpgraders.UpgradeStructuralConnectionType_SaveParams)
                },
                {   Guid.Parse("84D4BD40-9958-4BEB-B9AF-DA8AA9340820"),
                    DwgUpgraders.UpgradeGraphicsCache_PlateAddCenterlines
                },
                 {   Guid.Parse("EC1F7D61-FA39-477A-ADF4-9C979825E346"),
                    DwgUpgraders.UpgradeASObjectsMaterials_CorrectUnlinkedRvtASMaterials
                },
                 {   Guid.Parse("2EE875A7-0527-45B4-823F-E9E986EA289D"),
                    DwgUpgraders.UpgradeStructuralConnectionsWithUserDefinedPoints
                },
                 {   Guid.Parse("11AB0502-9830-4E91-BF03-D86C691649A7"),
                    RVTOpenCtxUpgraderDecorator.GetUpgrader(StructuralBeamUpgrader.UpgradeStructuralBeamsThatMayRequireExtensions)
                }
            };

        internal bool DuringAddEnts { get; set; }
        internal bool DuringSTC { get; set; }


        internal virtual void AddElementIdRequiringRefresh(Guid uid)
        {
            _elementIdsRequiringRefresh.Add(uid);
        }

        internal virtual HashSet<Guid> GetElementIdsRequiringRefresh()
        {
            return _elementIdsRequiringRefresh;
        }

        internal virtual HashSet<ElementId> GetConnectionIdsRequiringRefresh()
        {
            return _connIdsRequiringRefresh;
        }

        internal void ClearElementsRequiringRefresh()
        {
            _elementIdsRequiringRefresh.Clear();
            _connIdsRequiringRefresh.Clear();
        }

        /// <summary>
        /// Connection ids are recorded only while the static DuringOpen flag is set. The result
        /// reports whether the flag allowed it, and is true even if the id was already in the set.
        /// </summary>
        internal bool AddConnectionIdRequiringRefresh(ElementId connId)
        {
            //Only consider anything during open.
            bool bAdded = false;
            if (DuringOpen)
            {
                bAdded = true;

                _connIdsRequiringRefresh.Add(connId);
            }
            return bAdded; 
        }

        /// <summary>
        /// A document without an entry gets a new empty list that is not stored, so adding to it
        /// changes nothing later; AddDwgUpgrader is what stores GUIDs. After a lookup that throws,
        /// invalid keys are purged and the retry may leave the result null.
        /// </summary>
        internal IList<Guid> GetUpgraders(Document doc)
        {
            IList<Guid> upgraders = null;

            if (_upgraders != null)
            {
                try
                {
                    if (!_upgraders.TryGetValue(doc, out upgraders))
                    {
                        upgraders = new List<Guid>();
                    }
                }
                catch (Exception e)
                {
                    SCAssert.Assert(false, e);
                    RemoveInvalidDocDWGUpgraders();
                    _upgraders.TryGetValue(doc, out upgraders);
                }
            }

            return upgraders;
        }

        internal void AddDwgUpgrader(Document doc, Guid upgraderGuid)
        {
            // Invalid or null documents are rejected before any dictionary lookup.
            if (doc == null || !doc.IsValidObject)
            {
                return;
            }

            if (_upgraders != null)
            {
                IList<Guid> upgraders = null;
                try
                {
                    if (!_upgraders.TryGetValue(doc, out upgraders))
                    {
                        upgraders = new List<Guid>();
                    }
                }
                catch (Exception e)
                {
                    SCAssert.Assert(false, e);
                    RemoveInvalidDocDWGUpgraders();
                    _upgraders.TryGetValue(doc, out upgraders);
                }

                // The null check covers the retry in the catch, which can leave upgraders null.
                if (upgraders != null && !upgraders.Contains(upgraderGuid))
                {
                    upgraders.Add(upgraderGuid);
                    // The write-back is what stores a newly created list. For example, the first
                    // GUID g for a document creates [g] and stores it; adding g again changes
                    // nothing.
                    _upgraders[doc] = upgraders;
                }
            }
        }

        internal void ClearUpgraders(Document doc)
        {
            _upgraders.Remove(doc);
        }

        /// <summary>
        /// Resets only some flags and the ignore set; DuringPaste, DuringDragging and DuringAddEnts
        /// keep their values.
        /// </summary>
        internal void ResetState()
        {
            ElementsToIgnoreEventsFor.Clear();
            DuringCopy = false;
            DuringSTC = false;
            DuringSCHUpgrade = false;
            ForceSyncExecution = false;
        }

        internal static void RemoveInvalidStatesEntries()
        {
            // Builds a new dictionary instead of removing entries during the foreach, which would
            // throw InvalidOperationException when the collection is modified.
            Dictionary<Document, SteelModelSyncState> tempDict = new Dictionary<Document, SteelModelSyncState>();
            foreach (KeyValuePair<Document, SteelModelSyncState> kvp in _states)
            {
                if(kvp.Key.IsValidObject)
                {
                    tempDict.Add(kvp.Key, kvp.Value);
                }
            }

            _states = tempDict;
        }

        internal void RemoveInvalidDocDWGUpgraders()
        {
            // Same rebuild pattern as RemoveInvalidStatesEntries, applied to this state's upgrader
            // table.
            Dictionary<Document, IList<Guid>> tempDict = new Dictionary<Document, IList<Guid>>();
            foreach (KeyValuePair<Document, IList<Guid>> kvp in _upgraders)
            {
                if (kvp.Key.IsValidObject)
                {
                    tempDict.Add(kvp.Key, kvp.Value);
                }
            }

            _upgraders = tempDict;
        }

        /// <summary>
        /// Scans RvtDoc, which only Add and DocumentOpened assign; a state with no RvtDoc has no
        /// document to scan. Remove calls this on the host to find the links it must drop.
        /// </summary>
        internal HashSet<Document> GetLinkedProjects()
        {
            if (_linkedDocuments != null)
            {
                return _linkedDocuments;
            }
            _linkedDocuments = new HashSet<Document>();

            FilteredElementCollector collector = new FilteredElementCollector(RvtDoc);
            if (collector == null)
            {
                return _linkedDocuments;
            }
            // only collect link instances
            collector.OfClass(typeof(RevitLinkInstance));

            // iterate over the link instances
            List<RevitLinkInstance> AllLinks = collector.Cast<RevitLinkInstance>().ToList();
            foreach (RevitLinkInstance link in AllLinks)
            {
                if (link == null)
                {
                    continue;
                }

                // Link instances for which GetLinkDocument returns no document are skipped.
                Document linkDoc = link.GetLinkDocument();
                if (linkDoc == null)
                {
                    continue;
                }

                // Several instances of the same link add a single entry, since this is a HashSet.
                _linkedDocuments.Add(linkDoc);
            }

            return _linkedDocuments;
        }

        internal HashSet<RevitLinkInstance> GetRevitLinkInstances()
        {
            return _linkInstances;
        }

        /// <summary>
        /// Accepts an instance only when this state's document is itself linked and the instance
        /// points back to that document. A host state ignores the call without asserting.
        /// </summary>
        internal void AddRevitLinkInstance(RevitLinkInstance linkInstance)
        {
            if (((!(RvtDoc.IsLinked)) || linkInstance == null))
                return;

            if (this.RvtDoc.Equals(linkInstance.GetLinkDocument()))
            {
                _linkInstances.Add(linkInstance);
            }
            else
            {
                SCAssert.Assert(false, "Trying to add an invalid link instance for the linked document!");
            }
        }
    }
}
