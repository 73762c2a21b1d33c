/*
 * Holds the state of a steel copy/paste between Revit documents and uses it to relink the pasted
 * elements. Before the paste, the Init methods record each source element's external Guid and each
 * source material's UniqueId. During the paste, pasted element and material ids are registered,
 * and the copied-to-pasted Guid map is taken from an id-mapping event.
 * RemapExtObjectIdForPastedElem then remaps part materials and writes the pasted Guids into the
 * pasted elements' steel properties. ClosePasteDbUtil clears the paste-side maps, and
 * OnRemoveCutting destroys the clipboard database and clears the source-side maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Document = Autodesk.Revit.DB.Document;
using Material = Autodesk.Revit.DB.Material;

namespace Autodesk.SteelConnectionsDB
{
    internal class CopyPasteDataEx
    {
        /// <summary>
        /// Clipboard database holding the copied steel objects; DeregisterDatabase and
        /// OnRemoveCutting switch to it, and only OnRemoveCutting disposes and nulls it.
        /// </summary>
        private Database _copyDb;

        /// <summary>
        /// Source Revit element id to the external Guid returned by RevitLink; filled before the
        /// paste and cleared only by OnRemoveCutting.
        /// </summary>
        private Dictionary<ElementId, Guid> _rvtOrigId2OrigUid = new Dictionary<ElementId, Guid>();
        /// <summary>
        /// Source material element id to that material's UniqueId string; its being non-empty is
        /// what turns on material remapping after the paste.
        /// </summary>
        private Dictionary<ElementId, string> _rvtOrigMatId2OrigUniqueId = new Dictionary<ElementId, string>();
        /// <summary>
        /// Filled through RegisterPastedElement; a second registration for the same original id
        /// overwrites the first pasted id.
        /// </summary>
        private Dictionary<ElementId, ElementId> _origRevitId2PastedRevitId = new Dictionary<ElementId, ElementId>();
        private Dictionary<ElementId, ElementId> _origRevitMatId2PastedRevitMatId = new Dictionary<ElementId, ElementId>();
        /// <summary>
        /// Replaced as a whole by InitCopyHandle2PasteHandle and emptied by ClosePasteDbUtil.
        /// </summary>
        private Dictionary<Guid, Guid> _copy2TargetMap = new Dictionary<Guid, Guid>(); //Key - the orig uid, value - the paste uid
        public PasteDbUtl PasteUtil { get; set; }

        public Database CopyDb
        {
            get => _copyDb;
            set => _copyDb = value;
        }

        /// <summary>
        /// Returns the field itself, not a copy, so a caller holding it goes stale once
        /// InitCopyHandle2PasteHandle assigns a new dictionary.
        /// </summary>
        internal Dictionary<Guid, Guid> CopyPasteUidsMap => _copy2TargetMap;

        public void RegisterPastedElement(ElementId originalId, ElementId pastedId)
        {
            _origRevitId2PastedRevitId[originalId] = pastedId;
        }

        public void RegisterPastedMaterial(ElementId originalId, ElementId pastedId)
        {
            _origRevitMatId2PastedRevitMatId[originalId] = pastedId;
        }

        public void InitOrigId2OrigHandle(Document sourceDoc, IList<ElementId> copiedElems)
        {
            SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(sourceDoc);
            if (attachments != null)
            {
                // The map must start empty, so a second copy needs OnRemoveCutting in between to
                // clear it. When the document has no steel attachments, nothing is recorded and
                // the later remap skips these elements.
                SCAssert.Assert(_rvtOrigId2OrigUid.Count() == 0, "_rvtOrigId2OrigHandle map should be empty!");

                foreach (var elemId in copiedElems)
                {
                    // Indexer assignment means a repeated id in the list overwrites its entry
                    // instead of throwing.
                    _rvtOrigId2OrigUid[elemId] = attachments.RevitLink.GetExtUniqueId(elemId);
                }
            }
        }

        public void InitOrigMatId2OrigUniqueId(Document sourceDoc, IList<ElementId> copiedElems)
        {
            SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(sourceDoc);
            if (attachments != null)
            {
                SCAssert.Assert(_rvtOrigMatId2OrigUniqueId.Count() == 0, "_rvtOrigMatId2OrigUniqueId map should be empty!");
                foreach (var elemId in copiedElems)
                {
                    // Ids that do not resolve are skipped, and the element is not checked to be a
                    // Material before its UniqueId is stored.
                    var mtl = sourceDoc.GetElement(elemId);
                    if (mtl != null)
                    {
                        _rvtOrigMatId2OrigUniqueId[elemId] = mtl.UniqueId;
                    }
                }
            }
        }

        public void InitCopyHandle2PasteHandle(IdMappingEventArgs args)
        {
            // Copies the event's mapping into a new dictionary, so later changes to the event
            // arguments do not reach this map and any earlier map is dropped.
            _copy2TargetMap = new Dictionary<Guid, Guid>(args.UidMapping);
        }

        public List<ElementId> GetPastedElemIds()
        {
            // Returns the pasted ids in the dictionary's enumeration order.
            return _origRevitId2PastedRevitId.Values.ToList();
        }

        internal void DeregisterDatabase()
        {
            if (null == _copyDb)
                return;

            using (Autodesk.AdvanceSteel.DocumentManagement.Document doc = DocumentManager.GetCurrentDocument())
            {
                SCAssert.Assert(null != doc, "Invalid document!");
                // Captured before the working database is switched, so the finally block can
                // restore it.
                OpenDatabase currDb = doc.CurrentDatabase;

                bool success = false;
                try
                {
                    // Making the clipboard database the working one is what lets
                    // GetCurrentDatabase return the AdvanceSteel wrapper for it.
                    HostApplicationServices.WorkingDatabase = _copyDb;
                    Autodesk.AdvanceSteel.CADLink.Database.Database adCurDb = DocumentManager.GetCurrentDatabase();
                    SCAssert.Assert(adCurDb != null, "Invalid clipboard!");

                    OpenDatabase openDb = null;
                    foreach (var entry in doc.Databases)
                    {
                        // Entries are matched by comparing the Internal handle of each open
                        // database's CAD database with the clipboard's.
                        if (entry != null && entry.CADDatabase != null && entry.CADDatabase.Internal == adCurDb.Internal)
                        {
                            openDb = entry;
                            break;
                        }
                    }

                    if (openDb != null)
                    {
                        // Success is set only when a matching entry was found and destroyed; if
                        // none matches, the assertion in finally reports it.
                        DocumentManager.DestroyDatabase(openDb.CADDatabase);
                        success = true;
                    }
                }
                catch (System.Exception)
                {
                    success = false;
                }
                finally
                {
                    SCAssert.Assert(success, "Cannot deregister temporary clipboard database !");

                    // Runs even after an exception, so the document always returns to the database
                    // it had on entry.
                    doc.CurrentDatabase = currDb;
                }
            }
        }

        public void OnRemoveCutting()
        {
            if (_copyDb != null)
            {
                using (Autodesk.AdvanceSteel.DocumentManagement.Document doc = DocumentManager.GetCurrentDocument())
                {
                    if (doc != null)
                    {
                        OpenDatabase currDb = doc.CurrentDatabase;
                        try
                        {
                            HostApplicationServices.WorkingDatabase = _copyDb;
                            Autodesk.AdvanceSteel.CADLink.Database.Database adCurDb = DocumentManager.GetCurrentDatabase();
                            if (adCurDb != null)
                            {
                                // Input is closed before the database is destroyed.
                                adCurDb.CloseInput(true);
                                DocumentManager.DestroyDatabase(adCurDb);
                            }
                        }
                        catch (System.Exception exc)
                        {
                            SCAssert.Assert(false, exc);
                        }
                        finally
                        {
                            // Unlike DeregisterDatabase, the current database is restored only
                            // when one was captured.
                            if (currDb != null)
                            {
                                doc.CurrentDatabase = currDb;
                            }
                        }
                    }
                }
            }

            // The source-side maps are cleared even when there was no clipboard database, while
            // the paste-side maps are left for ClosePasteDbUtil.
            _rvtOrigId2OrigUid.Clear();
            _rvtOrigMatId2OrigUniqueId.Clear();
            if (_copyDb != null)
            {
                _copyDb.Dispose();
                _copyDb = null;
            }
        }

        public void RemapExtObjectIdForPastedElem(Document targetDoc)
        {
            SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(targetDoc);
            if (attachments != null)
            {
                // Material work runs only when source materials were recorded, but the element
                // Guid remap below runs either way.
                if (_rvtOrigMatId2OrigUniqueId.Count > 0)
                {
                    Dictionary<string, string> orig2PastedMatUids = new Dictionary<string, string>();
                    // Builds a map from original material UniqueId to pasted UniqueId. For
                    // example, a source material "A" pasted as a new material "B" yields A→B, so
                    // parts still naming "A" are switched to "B".
                    foreach (var vPair in _origRevitMatId2PastedRevitMatId)
                    {
                        if (_rvtOrigMatId2OrigUniqueId.ContainsKey(vPair.Key))
                        {
                            var mtl = targetDoc.GetElement(vPair.Value) as Material;
                            SCAssert.Assert(mtl != null, "Material lost during copy/paste!");
                            if (mtl != null)
                            {
                                SteelElementProperties.RegisterMaterial(targetDoc, vPair.Value, mtl.UniqueId);
                                var strOrigMtlId = _rvtOrigMatId2OrigUniqueId[vPair.Key];
                                // Add throws if two recorded source materials share a UniqueId,
                                // and the catch-free method would then stop.
                                orig2PastedMatUids.Add(strOrigMtlId, mtl.UniqueId);
                            }
                        }
                    }

                    // Walks every pasted steel object, but only AtomicElement parts carry a
                    // Material string to fix.
                    foreach (var entry in _copy2TargetMap)
                    {
                        var pasted = entry.Value;
                        var pastedFilerObj = SteelModelManager.Instance.GetASObject(targetDoc, pasted);
                        var pastedPart = pastedFilerObj as Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement;
                        if (pastedPart != null)
                        {
                            string strPastedMat = pastedPart.Material;
                            if (orig2PastedMatUids.ContainsKey(strPastedMat))
                            {
                                var strMappedMat = orig2PastedMatUids[strPastedMat];
                                // Writes only when the mapping changes the value, so a part whose
                                // material kept its UniqueId is left untouched.
                                if (strMappedMat != strPastedMat)
                                {
                                    pastedPart.Material = strMappedMat;
                                }
                            }
                            // it might not be a material we can find
                            else
                            {
                                // A material string outside the copied set is looked up in the
                                // target document. If it exists there, it is registered when not
                                // yet known and mapped to itself, so later parts naming it take
                                // the first branch.
                                var pastedMtl = targetDoc.GetElement(strPastedMat) as Material;
                                if (pastedMtl != null)
                                {
                                    var mtlId = SteelElementProperties.GetRevitMaterialId(targetDoc, strPastedMat);
                                    if(mtlId == ElementId.InvalidElementId)
                                    {
                                        SteelElementProperties.RegisterMaterial(targetDoc, pastedMtl.Id, pastedMtl.UniqueId);
                                    }
                                    orig2PastedMatUids.Add(strPastedMat, strPastedMat);
                                }
                            }
                        }
                    }
                }

                // Walks the registered pasted elements by index; each step resolves original id →
                // original Guid → pasted Guid → pasted element.
                for (int i = 0; i < _origRevitId2PastedRevitId.Count; ++i)
                {
                    var vOrigRelatedPair = _origRevitId2PastedRevitId.ElementAt(i);
                    Guid origUid;
                    // A missing key leaves origUid as Guid.Empty, so elements that never got a
                    // source Guid are skipped silently.
                    _rvtOrigId2OrigUid.TryGetValue(vOrigRelatedPair.Key, out origUid);
                    if (Guid.Empty != origUid)
                    {
                        Guid pastedUid;
                        if (_copy2TargetMap.TryGetValue(origUid, out pastedUid))
                        {
                            var pastedElem = targetDoc.GetElement(vOrigRelatedPair.Value);
                            if (null != pastedElem)
                            {
                                SteelElementProperties steelProps = SteelElementProperties.GetSteelElementProperties(pastedElem);
                                if (null != steelProps)
                                {
                                    // The pasted Guid replaces the copied one, then the element's
                                    // stored external ids are rewritten through the same
                                    // copied-to-pasted map.
                                    steelProps.UniqueID = pastedUid;
                                    steelProps.UpdateExternalUniqueIdsAfterPaste(_copy2TargetMap);
                                }
                            }
                            else
                            {
                                SCAssert.Assert(pastedElem != null, "Cannot open the pasted Revit element !");
                            }
                        }
                        else
                        {
                            // Reached when a source Guid was recorded but the id-mapping event did
                            // not include it.
                            SCAssert.Assert(false, "Could not find a corresponding paste id for the input copy id !");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no paste utility was set, and in that case the paste-side maps are not
        /// cleared.
        /// </summary>
        public void AfterReplaceDummyParents(Document targetDoc)
        {
            if (null != PasteUtil)
            {
                try
                {
                    PasteUtil.AfterReplaceDummyParents(targetDoc);
                    // Clearing happens only after the utility succeeds; if it throws, the error
                    // goes to the assertion and the maps are kept.
                    ClosePasteDbUtil(targetDoc);
                }
                catch (System.Exception exc)
                {
                    SCAssert.Assert(false, "Replace Dummy Parent error: " + exc.Message);
                }
            }
        }

        public void ClosePasteDbUtil(Document targetDoc)
        {
            // Only paste-side state is reset here; the clipboard database and source-side maps
            // stay until OnRemoveCutting.
            PasteUtil = null;
            _origRevitId2PastedRevitId.Clear();
            _origRevitMatId2PastedRevitMatId.Clear();
            _copy2TargetMap.Clear();
        }

    }
}
