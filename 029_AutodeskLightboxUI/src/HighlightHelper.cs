/*
 * Applies and removes temporary colour highlights on objects inside external data type instances
 * and on local Revit elements. HighlightExternalChangedObjects maps change-set external ids to LMV
 * ids through the BIM360 external data type server and sorts them into colour groups: added,
 * modified, deleted and preselected. It turns each group into per-instance entries with
 * BuildExternalDataInstanceObjectsHighlightData and hands them to TemporaryHighlightObjects. That
 * method sets the colour overrides on the server and registers the instance ids as temporary
 * graphics overrides in LightboxClientManager. The reset methods undo both sides: they clear the
 * server overrides, remove the ids from the temporary overrides and request a redraw, so every
 * highlight must later pass through one of them.
 */
using Autodesk.CoordinationModelDB;
using Autodesk.LightboxDB;
using Autodesk.LightboxUI.ChangesReview;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.LightboxUI
{
    internal static class HighlightHelper
    {
        /// <summary>
        /// Carries one highlight request: a set of LMV object ids inside one external data
        /// instance, with the override and default colours and transparencies. No Equals override
        /// is shown, so HashSet containers of this type compare entries by reference, and UnionWith
        /// keeps every entry that was built.
        /// </summary>
        internal class ExternalDataInstanceObjectsHighlightData
        {
            public Autodesk.Revit.DB.ElementId InstanceId;
            public Autodesk.Revit.DB.ExternalDataType EDI;
            /// <summary>
            /// LMV ids of the objects inside the instance that receive ObjectsColor.
            /// </summary>
            public HashSet<ulong> ExternalObjectsLmvIds;
            public Autodesk.Revit.DB.Color ObjectsColor;
            public double ObjectsColorTransparency;
            public Autodesk.Revit.DB.Color ObjectsDefaultColor;
            public double ObjectsDefaultColorTransparency;
            /// <summary>
            /// Null means the objects are drawn from the current model version. The deleted and
            /// previous-version groups set it to the previous version label, so those objects are
            /// drawn as they were in that version.
            /// </summary>
            public string ModelVersionLabelToDrawExternalObjects;

            public ExternalDataInstanceObjectsHighlightData()
            { }
            /// <summary>
            /// Copies another entry. The id set and both colours are rebuilt as new objects, so
            /// changing them on the copy does not touch the original. Null sets and null colours
            /// stay null, and InstanceId and EDI are assigned directly.
            /// </summary>
            public ExternalDataInstanceObjectsHighlightData(ExternalDataInstanceObjectsHighlightData other)
            {
                this.InstanceId = other.InstanceId;
                this.EDI = other.EDI;
                if (other.ExternalObjectsLmvIds != null)
                {
                    this.ExternalObjectsLmvIds = new HashSet<ulong>(other.ExternalObjectsLmvIds);
                }
                if (other.ObjectsColor != null)
                {
                    this.ObjectsColor = new Autodesk.Revit.DB.Color(other.ObjectsColor.Red, other.ObjectsColor.Green, other.ObjectsColor.Blue);
                }
                this.ObjectsColorTransparency = other.ObjectsColorTransparency;
                if (other.ObjectsDefaultColor != null)
                {
                    this.ObjectsDefaultColor = new Autodesk.Revit.DB.Color(other.ObjectsDefaultColor.Red, other.ObjectsDefaultColor.Green, other.ObjectsDefaultColor.Blue);
                }
                this.ObjectsDefaultColorTransparency = other.ObjectsDefaultColorTransparency;
                this.ModelVersionLabelToDrawExternalObjects = other.ModelVersionLabelToDrawExternalObjects;
            }
        }

        //The highlighted local and extarnal objects must be removed from the TemporaryElementGraphicsOverridesStorage using the ResetTemporaryHighlightedObjects() function
        public static void TemporaryHighlightObjects(Document doc, HashSet<ExternalDataInstanceObjectsHighlightData> ediohds, HashSet<ElementId> localObjects)
        {
            //add the highlighted objects(local and external) in TemporaryElementGraphicsOverridesStorage
            //this is neded for the selection of external objects in revit, because otherwise they would be reset when selecting
            HashSet<ElementId> allLocalIds = localObjects ?? new HashSet<ElementId>();
            // External entries are processed only when there are some and the server is available.
            // Otherwise only the local ids are registered.
            if (ediohds != null && ediohds.Any())
            {
                var server = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer();
                if (server != null)
                {
                    foreach (var ediohd in ediohds)
                    {
                        // Entries with no object ids or no EDI are skipped without any notice.
                        if (ediohd.ExternalObjectsLmvIds != null && ediohd.ExternalObjectsLmvIds.Any() && ediohd.EDI != null)
                        {
                            Autodesk.CoordinationModelDB.GraphicsData graphicsData = new Autodesk.CoordinationModelDB.GraphicsData
                            {
                                overrideColor = ediohd.ObjectsColor,
                                overrideColorTransparency = ediohd.ObjectsColorTransparency,
                                defaultColor = ediohd.ObjectsDefaultColor,
                                defaultColorTransparency = ediohd.ObjectsDefaultColorTransparency
                            };
                            // The instance id joins the local set only when the server reports
                            // that the override was applied, so the instance itself is registered
                            // and redrawn. When localObjects was passed in, this adds the instance
                            // ids to the caller's own set.
                            if (server.OverrideGraphicsColor(doc, null, ediohd.EDI, ediohd.InstanceId, ediohd.ExternalObjectsLmvIds, graphicsData, ediohd.ModelVersionLabelToDrawExternalObjects))
                            {
                                allLocalIds.Add(ediohd.InstanceId);
                            }
                        }
                    }
                }
            }

            // The ids must be added to the temporary overrides before the redraw is requested, so
            // the redraw picks up the overrides and a later selection does not reset them.
            if (allLocalIds != null && allLocalIds.Any())
            {
                Autodesk.Revit.DB.LightboxClientManager.GetInstance().AddTemporaryGraphicsOverrides(doc, allLocalIds);
                Autodesk.Revit.DB.LightboxClientManager.GetInstance().RequestGraphicalUpdateForElements(doc, allLocalIds);
            }
        }

        /// <summary>
        /// Produces one entry per instance of the type. Every entry points at the same
        /// objectIdsToHighlight set, which is not copied. All entries share the highlight colour,
        /// while the default colour and the transparencies come from DBConfigurationHelper.
        /// Example: 2 instances and 3 ids give 2 entries, each referencing the same 3-id set. An
        /// empty id set gives an empty result.
        /// </summary>
        private static HashSet<ExternalDataInstanceObjectsHighlightData> BuildExternalDataInstanceObjectsHighlightData(ExternalDataType edt,
            HashSet<ElementId> edtInstances,
            HashSet<ulong> objectIdsToHighlight,
            Color highlightColor,
            string prevVersionLabel = null)
        {
            HashSet<ExternalDataInstanceObjectsHighlightData> retVal = new HashSet<ExternalDataInstanceObjectsHighlightData>();
            if (objectIdsToHighlight.Any())
            {
                foreach (var edtInstance in edtInstances)
                {
                    ExternalDataInstanceObjectsHighlightData ediohd = new ExternalDataInstanceObjectsHighlightData
                    {
                        InstanceId = edtInstance,
                        EDI = edt,
                        ExternalObjectsLmvIds = objectIdsToHighlight,
                        ObjectsColor = highlightColor,
                        ObjectsColorTransparency = DBConfigurationHelper.Instance.GetChangedObjectsTransparency(),
                        ObjectsDefaultColor = DBConfigurationHelper.Instance.GetUnchangedObjectsColorRGB(),
                        ObjectsDefaultColorTransparency = DBConfigurationHelper.Instance.GetUnchangedObjectsTransparency(),
                        ModelVersionLabelToDrawExternalObjects = prevVersionLabel
                    };
                    retVal.Add(ediohd);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns null when doc or edt is null, when any of the three change sets is null, or when
        /// the type has no instances. Otherwise it returns every entry it built, which may be an
        /// empty set, and it has already applied those entries through TemporaryHighlightObjects.
        /// </summary>
        public static HashSet<ExternalDataInstanceObjectsHighlightData> HighlightExternalChangedObjects(Document doc,
            Autodesk.Revit.DB.ExternalDataType edt,
            HashSet<string> addedExternalIds,
            HashSet<string> modifiedExternalIds,
            HashSet<string> deletedExternalIds,
            HashSet<JSChangedObject> selectedObjectsToHighlight,
            string prevVersionLabel,
            bool showPreviousGraphics)
        {
            HashSet<ExternalDataInstanceObjectsHighlightData> retVal = null;
            if (doc == null || edt == null)
            {
                return retVal;
            }
            if (addedExternalIds == null || modifiedExternalIds == null || deletedExternalIds == null)
            {
                return retVal;
            }
            HashSet<ElementId> edtInstances = new HashSet<ElementId>(Autodesk.Revit.DB.ExternalDataTypeManager.GetInstancesOfExternalDataType(doc, edt));
            if (edtInstances.Count > 0)
            {
                //If the previous version label is not null, the graphics colors for the changed objects is applyed from the previous version
                //In the normal operation, the colors are applied from the current version 
                JSChangedObject revitChangedObjCompare = null;
                // Compare mode is used only when a previous version label is given,
                // showPreviousGraphics is true, and exactly one object is selected.
                if (
                        !string.IsNullOrEmpty(prevVersionLabel)
                        && showPreviousGraphics
                        && modifiedExternalIds != null
                        && selectedObjectsToHighlight != null
                        && selectedObjectsToHighlight.Count == 1)
                {
                    JSChangedObject sel = selectedObjectsToHighlight.First<JSChangedObject>();
                    // The selected object must be marked "modified" (an exact, case-sensitive
                    // match) and must appear in modifiedExternalIds. In that case its
                    // previous-version geometry is shown in place of its current one.
                    if (sel.ChangeType.Equals("modified") && modifiedExternalIds.Contains(sel.ExternalId))
                    {
                        revitChangedObjCompare = sel;
                    }
                }

                // Added and modified ids are looked up together, in a single server call against
                // the current version.
                HashSet<string> combinedExtIds = addedExternalIds.Union(modifiedExternalIds).ToHashSet();

                // retrieve LmvIds from the <Current Version>
                //Convert the modified ExternalIds into LmvIds   
                Dictionary<string, ulong> currentVersionLmvIdsMapping = Autodesk.CoordinationModelDB.BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().FindLmvIds(edt, combinedExtIds);

                // Ids the server could not map are counted and reported as a debug warning.
                // Example: 5 combined ids with 3 found gives a warning for 2.
                int modExtObjIdCnt = combinedExtIds.Count - currentVersionLmvIdsMapping.Count;
                if (modExtObjIdCnt > 0)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(String.Format("Could not highlight {0} added/modfied objects because their ids cannot be found in the model !", modExtObjIdCnt), "Alex Sample", "2023/01/11");
                }

                Dictionary<string, ulong> previousVersionLmvIdsMapping = null;

                retVal = new HashSet<ExternalDataInstanceObjectsHighlightData>();
                
                HashSet<ulong> addedObjectsToHighlight = new HashSet<ulong>();
                HashSet<ulong> modifiedObjectsToHighlight = new HashSet<ulong>();
                HashSet<ulong> deletedObjectsToHighlight = new HashSet<ulong>();
                HashSet<ulong> currentObjectsToHighlight = new HashSet<ulong>();
                HashSet<ulong> previousObjectsToHighlight = new HashSet<ulong>();

                // Highlight the objects added, deleted or modified in the current version, or 
                // the objects added, deleted or modified in a previous version of the document ( applies when selecting a document version)
                if (addedExternalIds != null && addedExternalIds.Any())
                {
                    // Ids without a current-version LMV id are dropped from the added group.
                    addedObjectsToHighlight = addedExternalIds.Where(e => currentVersionLmvIdsMapping.ContainsKey(e)).Select(e => currentVersionLmvIdsMapping[e]).ToHashSet();
                }

                if (modifiedExternalIds != null && modifiedExternalIds.Any())
                {
                    // The same filtering applies to modified ids. The compare loop below may later
                    // remove an entry from this set.
                    modifiedObjectsToHighlight = modifiedExternalIds.Where(e => currentVersionLmvIdsMapping.ContainsKey(e)).Select(e => currentVersionLmvIdsMapping[e]).ToHashSet();
                }

                // Previous-version lookups happen only when there are deleted ids or a compared
                // object, and only when a previous version label is given. Without a label,
                // deleted objects are never highlighted.
                if ((deletedExternalIds != null && deletedExternalIds.Any()) || revitChangedObjCompare != null)
                {
                    if (!string.IsNullOrEmpty(prevVersionLabel))
                    {
                        HashSet<string> deletedExtIds = new HashSet<string>();
                        // In compare mode the compared object's id joins the lookup, so its
                        // previous-version LMV id is available to the selection loop below.
                        if (revitChangedObjCompare != null)
                        {
                            deletedExtIds.Add(revitChangedObjCompare.ExternalId);
                            deletedExtIds.UnionWith(deletedExternalIds);
                        }
                        else
                        {
                            // This uses the caller's deleted set directly, without copying it.
                            deletedExtIds = deletedExternalIds;
                        }
                        if (deletedExtIds.Any())
                        {
                            //Convert the previous ExternalIds into LmvIds   
                            previousVersionLmvIdsMapping = Autodesk.CoordinationModelDB.BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().FindLmvIds(edt, deletedExtIds, prevVersionLabel);

                            // The same miss counter is reused for ids not found in the previous
                            // version.
                            modExtObjIdCnt = deletedExtIds.Count - previousVersionLmvIdsMapping.Count;
                            if (modExtObjIdCnt > 0)
                            {
                                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(String.Format("Could not highlight {0} objects from previous versions because their ids cannot be found in the model !", modExtObjIdCnt), "Alex Sample", "2023/01/11");
                            }

                            // The deleted group is built only from deletedExternalIds. The
                            // compared object's previous LMV id is used only by the selection
                            // loop, which places it in the previous-version preselection group.
                            if (previousVersionLmvIdsMapping != null && previousVersionLmvIdsMapping.Any() && deletedExternalIds.Any())
                            {
                                deletedObjectsToHighlight = deletedExternalIds.Where(e => previousVersionLmvIdsMapping.ContainsKey(e)).Select(e => previousVersionLmvIdsMapping[e]).ToHashSet();
                            }
                        }
                    }
                }

                // Selected objects are drawn in Revit's preselection colour, not in a change
                // colour.
                Autodesk.Revit.DB.Color psColor = Autodesk.Revit.DB.ColorOptions.GetColorOptions().PreselectionColor;

                // For the compared object, its previous-version LMV id is shown and its current
                // LMV id is removed from the modified group, so the current geometry is not tinted
                // as modified. Other selected objects are taken from the current version, except
                // deleted ones, which are taken from the previous version.
                foreach (var ed in selectedObjectsToHighlight)
                {
                    if (revitChangedObjCompare != null && ed.Equals(revitChangedObjCompare))
                    {
                        ulong pvLmvId;
                        if (previousVersionLmvIdsMapping != null && previousVersionLmvIdsMapping.TryGetValue(ed.ExternalId, out pvLmvId))
                        {
                            previousObjectsToHighlight.Add(pvLmvId);
                            ulong ccLmvId;
                            if (currentVersionLmvIdsMapping != null && currentVersionLmvIdsMapping.TryGetValue(ed.ExternalId, out ccLmvId))
                            {
                                modifiedObjectsToHighlight.Remove(ccLmvId);
                            }
                        }
                    }
                    else
                    {
                        if (!string.Equals(ed.ChangeType, "deleted"))
                        {
                            ulong ccLmvId;
                            if (currentVersionLmvIdsMapping != null && currentVersionLmvIdsMapping.TryGetValue(ed.ExternalId, out ccLmvId))
                            {
                                currentObjectsToHighlight.Add(ccLmvId);
                            }
                        }
                        else
                        {
                            ulong pvLmvId;
                            if (previousVersionLmvIdsMapping != null && previousVersionLmvIdsMapping.TryGetValue(ed.ExternalId, out pvLmvId))
                            {
                                previousObjectsToHighlight.Add(pvLmvId);
                            }
                        }
                    }
                }

                // Each non-empty group becomes its own per-instance entries. Example: one instance
                // with added and modified objects and one selected object yields 3 entries.
                if (addedObjectsToHighlight.Any())
                {
                    HashSet<ExternalDataInstanceObjectsHighlightData> ediohd0 = BuildExternalDataInstanceObjectsHighlightData(edt,
                        edtInstances,
                        addedObjectsToHighlight,
                        Autodesk.LightboxDB.DBConfigurationHelper.Instance.GetAddedObjectsColorRGB());
                    retVal.UnionWith(ediohd0);
                }

                if (modifiedObjectsToHighlight.Any())
                {
                    HashSet<ExternalDataInstanceObjectsHighlightData> ediohd0 = BuildExternalDataInstanceObjectsHighlightData(edt,
                        edtInstances,
                        modifiedObjectsToHighlight,
                        Autodesk.LightboxDB.DBConfigurationHelper.Instance.GetModifiedObjectsColorRGB());
                    retVal.UnionWith(ediohd0);
                }
                if (deletedObjectsToHighlight != null && deletedObjectsToHighlight.Any())
                {
                    // Deleted objects carry the previous version label, so they are drawn from
                    // that version.
                    HashSet<ExternalDataInstanceObjectsHighlightData> ediohd0 = BuildExternalDataInstanceObjectsHighlightData(edt,
                        edtInstances,
                        deletedObjectsToHighlight,
                        Autodesk.LightboxDB.DBConfigurationHelper.Instance.GetDeletedObjectsColorRGB(),
                        prevVersionLabel);
                    retVal.UnionWith(ediohd0);
                }
                if (currentObjectsToHighlight != null && currentObjectsToHighlight.Any())
                {
                    HashSet<ExternalDataInstanceObjectsHighlightData> ediohd0 = BuildExternalDataInstanceObjectsHighlightData(edt,
                        edtInstances,
                        currentObjectsToHighlight,
                        psColor);
                    retVal.UnionWith(ediohd0);
                }
                if (previousObjectsToHighlight != null && previousObjectsToHighlight.Any())
                {
                    // Previous-version selections use the preselection colour but are still drawn
                    // from the previous version.
                    HashSet<ExternalDataInstanceObjectsHighlightData> ediohd0 = BuildExternalDataInstanceObjectsHighlightData(edt,
                        edtInstances,
                        previousObjectsToHighlight,
                        psColor,
                        prevVersionLabel);
                    retVal.UnionWith(ediohd0);
                }
                // The entries are applied here, with no extra local elements. The caller receives
                // the same set so it can reset the highlight later.
                if (retVal.Any())
                {
                    TemporaryHighlightObjects(doc, retVal, new HashSet<ElementId>());
                }
            }
            return retVal;
        }

        /// <summary>
        /// Clears the server colour overrides on one instance, then removes the related ids from
        /// the temporary overrides and redraws them. When externalObjects is null, null is passed
        /// to the server instead of a key list.
        /// </summary>
        public static void ResetTemporaryHighlightedObjects(
            Document doc,
            ElementId instanceId,
            ExternalDataType edi,
            HashSet<int> externalObjects = null,
            HashSet<ElementId> localObjects = null)
        {
            var server = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer();
            if (server != null)
            {
                server.ResetGraphicsColorOverride(doc, null, edi, instanceId, externalObjects != null ? externalObjects.ToList() : null);
            }

            // When localObjects is given, that caller's set is used and changed directly.
            // Otherwise a copy is taken of every id currently held in the temporary overrides.
            HashSet<Autodesk.Revit.DB.ElementId> allLocalIds = null;
            if (localObjects != null)
            {
                allLocalIds = localObjects;
            }
            else
            {
                ISet<ElementId> tempGraphicsOverridesIdsBefore = Autodesk.Revit.DB.LightboxClientManager.GetInstance().GetTemporaryGraphicsOverrides(doc);
                if (tempGraphicsOverridesIdsBefore != null && tempGraphicsOverridesIdsBefore.Count > 0)
                {
                    allLocalIds = new HashSet<Autodesk.Revit.DB.ElementId>(tempGraphicsOverridesIdsBefore);
                }
            }

            if (allLocalIds == null)
            {
                allLocalIds = new HashSet<ElementId>();
            }
            // The instance id is always added, so the set is never empty when the overrides are
            // removed and the redraw is requested.
            allLocalIds.Add(instanceId);

            Autodesk.Revit.DB.LightboxClientManager.GetInstance().RemoveTemporaryGraphicsOverrides(doc, allLocalIds);
            if (allLocalIds != null && allLocalIds.Any())
            {
                Autodesk.Revit.DB.LightboxClientManager.GetInstance().RequestGraphicalUpdateForElements(doc, allLocalIds);
            }
        }

        /// <summary>
        /// Resets the server overrides on every instance of the type, passing no object list. Only
        /// instances where the server reports a reset are removed from the temporary overrides and
        /// redrawn. Returns true if at least one instance was reset.
        /// </summary>
        public static bool ResetTemporaryHighlightOfExternalObjects(Document doc,
            ExternalDataType edt)
        {
            bool resetPerformed = false;
            if (doc != null && edt != null)
            {
                HashSet<Autodesk.Revit.DB.ElementId> edtInstances = new HashSet<ElementId>(Autodesk.Revit.DB.ExternalDataTypeManager.GetInstancesOfExternalDataType(doc, edt));
                if (edtInstances.Count > 0)
                {
                    var server = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer();
                    if (server != null)
                    {
                        HashSet<ElementId> edioHds = new HashSet<ElementId>();
                        foreach (ElementId edtInstanceId in edtInstances)
                        {
                            if (server.ResetGraphicsColorOverride(doc, null, edt, edtInstanceId, null))
                            {
                                edioHds.Add(edtInstanceId);
                            }
                        }
                        if (edioHds != null && edioHds.Any())
                        {
                            resetPerformed = true;
                            Autodesk.Revit.DB.LightboxClientManager.GetInstance().RemoveTemporaryGraphicsOverrides(doc, edioHds);
                            Autodesk.Revit.DB.LightboxClientManager.GetInstance().RequestGraphicalUpdateForElements(doc, edioHds);
                        }
                    }
                }
            }
            return resetPerformed;
        }

        /// <summary>
        /// Converts lightbox ids into integer object keys for the type. Keys below zero mean the
        /// object was not found, so they are skipped. A null input or an unavailable server gives
        /// an empty set.
        /// </summary>
        public static HashSet<int> GetRevitKeysForExternalLightboxIds(Document doc, ExternalDataType edi, HashSet<string> lightboxIds)
        {
            HashSet<int> retVal = new HashSet<int>();
            if (lightboxIds != null)
            {
                var server = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer();
                if (server != null)
                {
                    foreach (string lightBoxId in lightboxIds)
                    {
                        int revitKey = server.GetObjectKey(edi, lightBoxId);
                        if(revitKey > -1)
                        {
                            retVal.Add(revitKey);
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Runs only when some temporary overrides exist. It resets every instance of the BIM360
        /// server type with no object or local lists, so each call removes all ids currently in the
        /// temporary overrides plus its own instance.
        /// </summary>
        public static void ResetAllHighlightForElementsInDocument(Document doc)
        {
            if (doc != null)
            {
                if (Autodesk.Revit.DB.LightboxClientManager.GetInstance().HasAnyTemporaryGraphicsOverrides(doc))
                {
                    var edis = ExternalDataTypeManager.GetExternalDataTypeInstances(doc, BIM360ExternalDataTypeServer.Id);
                    if (edis != null && edis.Any())
                    {

                        foreach (KeyValuePair<ElementId, Autodesk.Revit.DB.ExternalDataType> kvp in edis)
                        {
                            // Because localObjects is null here, each call takes a fresh snapshot
                            // of the remaining temporary overrides.
                            ResetTemporaryHighlightedObjects(doc, kvp.Key, kvp.Value);
                        }
                    }
                }
                //In this extension with have modified the behaviour for the highlight
                //When hovering over the changed objects from the changes browser...
                //During this phase we do not add modifications to the current TemporaryGraphicsOverridesStorage for lb_refs
                //We do the same modifications mechanism for the externalDataTypes, but we cannot remove the color
                if (Autodesk.LightboxDB.TemporaryElementGraphicsOverrides.HasAnyTemporaryGraphicsOverridesWithSelectionColor(doc))
                {
                    // Selection-colour overrides are stored separately from the overrides above,
                    // so they are removed here on their own. The reference highlight is then
                    // cleared by passing an empty list.
                    Autodesk.LightboxDB.TemporaryElementGraphicsOverrides.RemoveTempGraphicsOverridesWithSelectionColor(doc);
                    Autodesk.Revit.DB.LightboxClientManager.GetInstance().HighlightReferences(doc, new List<Reference>());
                }
            }
        }

        /// <summary>
        /// Returns true if any BIM360 external data type had at least one instance reset. The |=
        /// operator does not short-circuit, so every type is processed even after an earlier one
        /// returns true.
        /// </summary>
        public static bool ResetAllTemporaryHighlightOfExternalObjects(Document doc)
        {
            bool resetPerformed = false;
            if (doc != null)
            {
                if (Autodesk.Revit.DB.LightboxClientManager.GetInstance().HasAnyTemporaryGraphicsOverrides(doc))
                {
                    IDictionary<ElementId, Autodesk.Revit.DB.ExternalDataType> edis = ExternalDataTypeManager.GetExternalDataTypes(doc, BIM360ExternalDataTypeServer.Id);
                    if (edis != null && edis.Any())
                    {
                        foreach (var eds in edis.Values)
                        {
                            resetPerformed |= ResetTemporaryHighlightOfExternalObjects(doc, eds);
                        }
                    }
                }
            }
            return resetPerformed;
        }

        /// <summary>
        /// Collects the element ids behind the references and records them with the selection
        /// colour before highlighting those references. ResetAllHighlightForElementsInDocument
        /// reverses both steps. Null or empty input does nothing.
        /// </summary>
        public static void HighlightLocalElementWithSelectionColor(Document doc, List<Reference> localObjectsRefs)
        {
            if (doc != null && localObjectsRefs != null && localObjectsRefs.Any())
            {
                HashSet<ElementId> allLocalIds = new HashSet<Autodesk.Revit.DB.ElementId>();
                localObjectsRefs.ForEach(elemRef => allLocalIds.Add(elemRef.ElementId));

                //This function stores the local changed items before applying  the selection color
                Autodesk.LightboxDB.TemporaryElementGraphicsOverrides.AddTempGraphicsOverridesWithSelectionColor(doc, allLocalIds);
                Autodesk.Revit.DB.LightboxClientManager.GetInstance().HighlightReferences(doc, localObjectsRefs);
            }
        }
    }
}
