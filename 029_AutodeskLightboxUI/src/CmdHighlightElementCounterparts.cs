/*
 * Selects every element that shares a Lightbox association with a picked element of the active
 * document, including associations made through element groups. Execute picks the element and
 * hands it to the public static GetElementCounterparts. That method gathers associations where the
 * element, or any group holding it, is the local side, or the external side under the local
 * project reference. Group ids found on the other side are expanded to their member element ids,
 * and every id that parses as an ElementId is appended to the caller's list. Execute then selects
 * the collected ids, or reports that none were found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LightboxCore;
using Autodesk.LightboxDB;
using LCModel = LightboxCore.Model;
using LCRepo = LightboxCore.Repository;

namespace Autodesk.LightboxUI
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
        [Journaling(JournalingMode.UsingCommandData)]
    public class CmdHighlightElementCounterparts : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument revitDoc = commandData.Application.ActiveUIDocument;

            IList<ElementId> highlightedElementIds = new List<ElementId>();
            try
            {
                // Pressing Esc throws, which lands in the catch and then in the "could not find"
                // message.
                Reference rSource = revitDoc.Selection.PickObject(ObjectType.Element, "Select an element of the association to show its neigbors.");
                if (rSource != null)
                {
                    Element elemSource = revitDoc.Document.GetElement(rSource);
                    if (rSource != null)
                    {
                        // The list starts empty here, and the helper only appends to it.
                        GetElementCounterparts(revitDoc, rSource, ref highlightedElementIds);
                    }
                }
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Casey Brooks", "2021/10/08");
            }

            // highlighted counterpart elements
            if (highlightedElementIds.Count > 0)
            {
                // SetElementIds replaces the current selection with the counterparts.
                revitDoc.Selection.SetElementIds(highlightedElementIds);
            }
            else
            {
                // Also shown after the helper's own "no associations" or "no reference" message
                // box, because those cases leave the list empty.
                System.Windows.MessageBox.Show("Could not find any counterpart.", "Lightbox");
            }

            return Result.Succeeded;
        }

        // used in the local project
        public static void GetElementCounterparts(UIDocument doc, Reference elemRef, ref IList<ElementId> counterpartIds)
        {
            string projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc.Document);
            LCRepo.IAssociationsRepository assocRepo = Engine.GetAssociationsRepository(projectId);
            LCRepo.IElementsGroupsRepository egroupRepo = Engine.GetElementsGroupsRepository(projectId);
            LCRepo.IReferencesRepository refsRepo = Engine.GetReferencesRepository(projectId);

            if (null != assocRepo
                && null != egroupRepo && null != refsRepo)
            {
                string localUid = Utils.GetIdFor_Reference_ToLocalElement(doc.Document, elemRef);
                if (localUid != null && !string.IsNullOrEmpty(localUid))
                {
                    int localRefId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
                    LCModel.Reference localRef = ReferencesRepoHelper.FindReference(projectId, localRefId);
                    if (null != localRef)
                    {
                        List<string> associatedElements = new List<string>();
                        List<string> associatedGroups = new List<string>();

                        // The source list holds associations whose local id is this element. The
                        // target list holds associations whose external id is this element under
                        // the local reference id.
                        IEnumerable<LCModel.Association> asociationsSource = assocRepo.FindByLocalId(localUid);
                        IEnumerable<LCModel.Association> asociationsTarget = assocRepo.FindByExternalId(localRefId, localUid);

                        IEnumerable<LCModel.ElementsGroup> groups = egroupRepo.FindByElemIdAndRefId(localUid, localRefId);
                        if (groups != null)
                        {
                            // Each group's id, as a string, is looked up as a further local and
                            // external id, so an association made on a group counts for every
                            // member. Union removes entries that compare equal.
                            foreach (LCModel.ElementsGroup g in groups)
                            {
                                string groupId = g.Id.ToString();
                                IEnumerable<LCModel.Association> groupAssocs = assocRepo.FindByLocalId(groupId);
                                if (groupAssocs != null && groupAssocs.Any())
                                {
                                    if (asociationsSource == null)
                                    {
                                        asociationsSource = groupAssocs;
                                    }
                                    else
                                    {
                                        asociationsSource = asociationsSource.Union(groupAssocs);
                                    }
                                }

                                IEnumerable<LCModel.Association> groupAssocsT = assocRepo.FindByExternalId(localRefId, groupId);
                                if (groupAssocsT != null && groupAssocsT.Any())
                                {
                                    if (asociationsTarget == null)
                                    {
                                        asociationsTarget = groupAssocsT;
                                    }
                                    else
                                    {
                                        asociationsTarget = asociationsTarget.Union(groupAssocsT);
                                    }
                                }
                            }
                        }

                        // For source-side matches the counterpart is the external side. For
                        // target-side matches it is the local side. Group flags send group ids to
                        // associatedGroups instead of associatedElements.
                        if (asociationsSource != null && asociationsSource.Any())
                        {
                            foreach (LCModel.Association assoc in asociationsSource)
                            {
                                if (assoc.IsExternalGroup)
                                {
                                    associatedGroups.Add(assoc.ExternalId);
                                }
                                else
                                {
                                    associatedElements.Add(assoc.ExternalId);
                                }
                            }
                        }

                        if (asociationsTarget != null && asociationsTarget.Any())
                        {
                            foreach (LCModel.Association assoc in asociationsTarget)
                            {
                                if (assoc.IsLocalGroup)
                                {
                                    associatedGroups.Add(assoc.LocalId);
                                }
                                else
                                {
                                    associatedElements.Add(assoc.LocalId);
                                }
                            }
                        }

                        // Group ids are parsed as ints and replaced by their member element ids. A
                        // group id that does not parse, or finds no group, contributes nothing.
                        foreach (string uidGroup in associatedGroups)
                        {
                            int groupId = -1;
                            if (int.TryParse(uidGroup, out groupId))
                            {
                                LCModel.ElementsGroup group = egroupRepo.FindByGroupId(groupId);
                                if (null != group)
                                {
                                    associatedElements.AddRange(group.ElementIds);
                                }
                            }
                        }

                        // An empty list at this point shows a message and returns without touching
                        // counterpartIds.
                        if (associatedElements == null || !associatedElements.Any())
                        {
                            MessageBox.Show("Element has no associations!");
                            return;
                        }

                        // Ids that fail ElementId.TryParse are skipped. Duplicates are not
                        // removed, so an element reached both directly and through a group is
                        // added twice.
                        foreach (string uidE in associatedElements)
                        {
                            ElementId elemId = null;
                            if (ElementId.TryParse(uidE, out elemId))
                            {
                                counterpartIds.Add(elemId);
                            }
                        }

                    }
                    else
                    {
                        MessageBox.Show("No Lightbox project reference for current Revit model. This might meen that no association has been created in the model!");
                    }
                }
            }
        }
    }
}
