/*
 * Lets the user shrink an existing physical–analytical association by removing some of its
 * elements, in both the Revit document and the Lightbox repositories. The user picks a physical
 * element. The code finds that element's first association and works out which side of it (local
 * or external) holds the physical ids and which holds the analytical ids. It then lets the user
 * pick elements to drop from each side. Inside one Revit transaction and one Lightbox unit of
 * work, it builds reduced element groups, swaps the old association for a rebuilt copy, and then
 * either commits both or rolls both back. Problems are reported through message boxes, posted
 * Revit failures or a debug warning.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

using Autodesk.LightboxDB;

using Autodesk.Revit.ApplicationServices;
using Autodesk.LightboxUI.Filters;

using System.Linq;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so the edit below
    /// opens, commits and rolls back its own Transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)] // Ignore external data if any.
    public class RemoveElementsFromMMAssocCmd : IExternalCommand
    {
        /// <summary>
        /// Every path returns Result.Succeeded, including the ones that only show a message or log
        /// a caught exception, so Revit never sees this command as failed.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            try
            {
                // The filter admits physical elements only and passes no restricting id set, so
                // any physical element can be picked here. If the user cancels, the Revit
                // selection API throws, and the outer catch at the end of the method handles it.
                Reference referenceAnyPhysicalInAssoc = uidoc.Selection.PickObject(ObjectType.Element, new AnalyticalPhysicalSelectionFilter(false/*bAllowAnalytical*/, true/*bAllowPhysical*/, true, null, null/*ignoreElementIds*/), "Select a physical element with association to edit.");

                if (null != referenceAnyPhysicalInAssoc)
                {
                    // The Lightbox project id is tied to this document and is created if it does
                    // not exist yet. Every repository lookup below is keyed by it.
                    string lightboxProjectId = Autodesk.LightboxDB.RevitRepoStorageHelper.GetOrCreateLightboxProjectId(uidoc.Document);
                    LightboxCore.Repository.IReferencesRepository refsRepo = LightboxCore.Engine.GetReferencesRepository(lightboxProjectId);
                    if (null != refsRepo)
                    {
                        // Nothing is shown to the user when the project has no local reference
                        // record; the command simply falls through and returns.
                        int localRefId = LightboxCore.ReferencesRepoHelper.GetLocalProjectReferenceId(lightboxProjectId);
                        if (null != LightboxCore.ReferencesRepoHelper.FindReference(lightboxProjectId, localRefId))
                        {
                            LightboxCore.Model.Association association = null;
                            // The picked element is turned into the string id form used as the
                            // association key. The same conversion is applied to the picked
                            // removals later, so the ids can be compared with group contents.
                            string localElemId = Autodesk.LightboxDB.Utils.GetIdFor_Reference_ToLocalElement(uidoc.Document, referenceAnyPhysicalInAssoc);
                            LightboxCore.Repository.IAssociationsRepository assocsRepo = LightboxCore.Engine.GetAssociationsRepository(lightboxProjectId);
                            if (null != assocsRepo)
                            {
                                // Only the first association found for the element is edited; any
                                // further associations that contain it are ignored.
                                var allAssociations = LightboxCore.AssociationsRepoHelper.GetAssociations(lightboxProjectId, localElemId, localRefId);
                                if ((null != allAssociations) && allAssociations.Any())
                                {
                                    association = allAssociations.FirstOrDefault();
                                }
                            }

                            if (null == association)
                            {
                                System.Windows.MessageBox.Show("Selected element has no associations!");
                            }
                            else
                            {
                                var physicalIdSet = new System.Collections.Generic.HashSet<ElementId>();
                                var analyticalIdSet = new System.Collections.Generic.HashSet<ElementId>();
                                System.Collections.Generic.HashSet<string> localIdSetParams = null;
                                System.Collections.Generic.HashSet<string> externalIdSetParams = null;

                                // Fills two string sets with the ids on the local side and the
                                // external side of the association; either set may come back null.
                                LightboxCore.AssociationsRepoHelper.GetLocalAndExternalElementIdsFromAssociation(lightboxProjectId, association, out localIdSetParams, out externalIdSetParams);

                                // An association needs ids on both sides to be edited. If either
                                // side is null or empty, the user sees "Invalid association!".
                                if ((null != localIdSetParams) && localIdSetParams.Any()
                                    && (null != externalIdSetParams) && externalIdSetParams.Any())
                                {
                                    // The external-side test runs first, and the local-side test
                                    // runs only if it fails, so at most one of the two flags is
                                    // true. If neither is true, the command ends without a
                                    // message.
                                    bool bHostedInExternal = LightboxCore.AssociationsRepoHelper.ElementIsExternalInAssociation(lightboxProjectId,
                                                                                                                               association,
                                                                                                                               localElemId,
                                                                                                                               localRefId);
                                    bool bHostedInLocal = false;
                                    if (!bHostedInExternal)
                                    {
                                        bHostedInLocal = LightboxCore.AssociationsRepoHelper.ElementIsLocalInAssociation(lightboxProjectId,
                                                                                                                        association,
                                                                                                                        localElemId,
                                                                                                                        localRefId);
                                    }
                                    if (bHostedInLocal || bHostedInExternal)
                                    {
                                        // The side holding the picked element is taken to be the
                                        // physical side. If the element sits on the external side,
                                        // local ids are sorted as analytical and external ids as
                                        // physical; otherwise the mapping is reversed.
                                        if (bHostedInExternal)
                                        {
                                            foreach (string idStr in localIdSetParams)
                                            {
                                                ElementId elemId = ElementId.Parse(idStr);

                                                // Ids that parse to InvalidElementId or to a lower
                                                // value are dropped, so they can neither be offered
                                                // for picking nor counted toward the minimum of one
                                                // element per side.
                                                if (elemId > ElementId.InvalidElementId)
                                                {
                                                    analyticalIdSet.Add(elemId);
                                                }
                                            }
                                            foreach (string idStr in externalIdSetParams)
                                            {
                                                ElementId elemId = ElementId.Parse(idStr);

                                                if (elemId > ElementId.InvalidElementId)
                                                {
                                                    physicalIdSet.Add(elemId);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            foreach (string idStr in localIdSetParams)
                                            {
                                                ElementId elemId = ElementId.Parse(idStr);

                                                if (elemId > ElementId.InvalidElementId)
                                                {
                                                    physicalIdSet.Add(elemId);
                                                }
                                            }
                                            foreach (string idStr in externalIdSetParams)
                                            {
                                                ElementId elemId = ElementId.Parse(idStr);

                                                if (elemId > ElementId.InvalidElementId)
                                                {
                                                    analyticalIdSet.Add(elemId);
                                                }
                                            }
                                        }

                                        // This stays null when nothing is offered for picking, and
                                        // later steps treat null the same as "nothing removed".
                                        IList<Reference> refsPhysicalToRemove = null;
                                        // Removal is offered only when the physical side has two
                                        // or more valid ids, because a side holding a single
                                        // element could only be emptied.
                                        if (physicalIdSet.Count() > 1)
                                        {
                                            // The filter restricts picking to the ids in
                                            // physicalIdSet. Pressing Finish with nothing picked
                                            // gives an empty list, which the later checks treat as
                                            // "skip".
                                            refsPhysicalToRemove = uidoc.Selection.PickObjects(ObjectType.Element, new AnalyticalPhysicalSelectionFilter(false/*bAllowAnalytical*/, true/*bAllowPhysical*/, false, physicalIdSet, null/*ignoreElementIds*/), "Select physical elements to remove from the association; Press Finish to skip.");
                                        }
                                        // Picking every physical element is refused. For example,
                                        // with 3 physical ids and 3 picked references, 3 >= 3
                                        // holds, so the warning is shown and no change is made.
                                        if ((null != refsPhysicalToRemove) && (refsPhysicalToRemove.Count() >= physicalIdSet.Count()))
                                        {
                                            System.Windows.MessageBox.Show("The association should contain at least one physical element!");
                                        }
                                        else
                                        {
                                            IList<Reference> refsAnalyticalToRemove = null;
                                            // Same rule as for the physical side: analytical
                                            // removal is offered only when at least two analytical
                                            // ids remain valid.
                                            if (analyticalIdSet.Count() > 1)
                                            {
                                                refsAnalyticalToRemove = uidoc.Selection.PickObjects(ObjectType.Element, new AnalyticalPhysicalSelectionFilter(true/*bAllowAnalytical*/, false/*bAllowPhysical*/, false, analyticalIdSet, null/*ignoreElementIds*/), "Select analytical elements to remove from the association; Press Finish to skip.");
                                            }
                                            // With 2 analytical ids and both picked, 2 >= 2 blocks
                                            // the edit, so each side always keeps at least one
                                            // element.
                                            if ((null != refsAnalyticalToRemove) && (refsAnalyticalToRemove.Count() >= analyticalIdSet.Count()))
                                            {
                                                System.Windows.MessageBox.Show("The association should contain at least one analytical element!");
                                            }
                                            else
                                            {

                                                // Continues only if at least one element was picked
                                                // on either side; otherwise the user is told that
                                                // nothing was removed.
                                                if (((null != refsPhysicalToRemove) && refsPhysicalToRemove.Any())
                                                  || ((null != refsAnalyticalToRemove) && refsAnalyticalToRemove.Any()))
                                                {
                                                    // The Revit transaction is started before the unit
                                                    // of work is created, so repository changes and
                                                    // document changes can be committed or rolled back
                                                    // together at the end.
                                                    using (Transaction tx = new Transaction(uidoc.Document, Properties.Resources.String_EditAssociation))
                                                    {
                                                        tx.Start();
                                                        // This flag is cleared only when the rebuilt
                                                        // association cannot be added after the old one was
                                                        // removed; it decides between commit and rollback.
                                                        bool finalCommit = true;
                                                        using (var unitOfWork = new LightboxCoreImpl.UnitOfWork.UnitOfWork(lightboxProjectId, Autodesk.LightboxDB.RevitRepoStorageHelper.Instance))
                                                        {
                                                            FailureMessage failureMessageToShow = null;
                                                            try
                                                            {
                                                                // Picked analytical references are converted into
                                                                // the same string id form that the element groups
                                                                // store, so they can be removed from a group's id
                                                                // set by value.
                                                                System.Collections.Generic.List<string> removedAnalyticalElemIds = new System.Collections.Generic.List<string>();
                                                                if (null != refsAnalyticalToRemove)
                                                                {
                                                                    foreach (var analyticalRef in refsAnalyticalToRemove)
                                                                    {
                                                                        removedAnalyticalElemIds.Add(Autodesk.LightboxDB.Utils.GetIdFor_Reference_ToLocalElement(uidoc.Document, analyticalRef));
                                                                    }
                                                                }

                                                                System.Collections.Generic.List<string> removedPhysicalElemIds = new System.Collections.Generic.List<string>();
                                                                if (null != refsPhysicalToRemove)
                                                                {
                                                                    foreach (var physicalRef in refsPhysicalToRemove)
                                                                    {
                                                                        removedPhysicalElemIds.Add(Autodesk.LightboxDB.Utils.GetIdFor_Reference_ToLocalElement(uidoc.Document, physicalRef));
                                                                    }
                                                                }

                                                                // Gets the id of the element group that holds the
                                                                // picked element's side of the association; the
                                                                // physical group is looked up from this id.
                                                                int removedAssocGroupId = LightboxCore.AssociationsRepoHelper.ElementsGroupForElementInAssociation(lightboxProjectId,
                                                                                                                                                                  association,
                                                                                                                                                                  localElemId,
                                                                                                                                                                  localRefId);

                                                                LightboxCore.Repository.IElementsGroupsRepository elemGroupsRepo = LightboxCore.Engine.GetElementsGroupsRepository(lightboxProjectId);
                                                                if (null != elemGroupsRepo)
                                                                {
                                                                    LightboxCore.Model.ElementsGroup newPhysicalGroup = null;
                                                                    if (removedPhysicalElemIds.Any())
                                                                    {
                                                                        SortedSet<string> elemIdsInNewPhysicalGroup = null;

                                                                        // A new physical group is built only if the current
                                                                        // group exists and holds more than one id. Otherwise
                                                                        // the physical side of the association is left
                                                                        // unchanged.
                                                                        var physicalGroup = elemGroupsRepo.FindByGroupId(removedAssocGroupId);
                                                                        if ((null != physicalGroup) && (physicalGroup.ElementIds.Count > 1))
                                                                        {
                                                                            elemIdsInNewPhysicalGroup = new SortedSet<string>(physicalGroup.ElementIds);
                                                                        }

                                                                        if (null != elemIdsInNewPhysicalGroup)
                                                                        {
                                                                            // SortedSet.Remove returns false for an id that is
                                                                            // not in the set, so a picked id missing from the
                                                                            // group is silently skipped.
                                                                            removedPhysicalElemIds.ForEach(physicalId => elemIdsInNewPhysicalGroup.Remove(physicalId));
                                                                        }

                                                                        // The reduced set must still contain ids. For
                                                                        // example, a group {a, b, c} with b removed gives
                                                                        // {a, c}, which becomes the new physical group.
                                                                        if ((null != elemIdsInNewPhysicalGroup) && elemIdsInNewPhysicalGroup.Any())
                                                                        {
                                                                            // An existing group for the same reference with
                                                                            // exactly these ids is reused. Only if none exists
                                                                            // is a new group added, so identical groups are not
                                                                            // duplicated.
                                                                            newPhysicalGroup = elemGroupsRepo.Find(localRefId, elemIdsInNewPhysicalGroup);
                                                                            if (null == newPhysicalGroup)
                                                                            {
                                                                                newPhysicalGroup = new LightboxCore.Model.ElementsGroup { ReferenceId = localRefId, ElementIds = elemIdsInNewPhysicalGroup };
                                                                                newPhysicalGroup = elemGroupsRepo.Add(newPhysicalGroup);
                                                                            }
                                                                        }
                                                                    }

                                                                    LightboxCore.Model.ElementsGroup newAnalyticalGroup = null;
                                                                    if (removedAnalyticalElemIds.Any())
                                                                    {
                                                                        SortedSet<string> elemIdsInNewAnalyticalGroup = null;

                                                                        // -1 is kept when the analytical side of the
                                                                        // association is not a group, so there is no group
                                                                        // id to read from LocalId or ExternalId.
                                                                        int assocAnalGroupId = -1;
                                                                        // The analytical side is the side opposite the
                                                                        // picked element: the local id when the element is
                                                                        // external, and the external id otherwise. The id is
                                                                        // parsed as an int only when that side is flagged as
                                                                        // a group.
                                                                        if (bHostedInExternal)
                                                                        {
                                                                            if (association.IsLocalGroup)
                                                                            {
                                                                                assocAnalGroupId = int.Parse(association.LocalId);
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if (association.IsExternalGroup)
                                                                            {
                                                                                assocAnalGroupId = int.Parse(association.ExternalId);
                                                                            }
                                                                        }

                                                                        var analyticalGroup = elemGroupsRepo.FindByGroupId(assocAnalGroupId);
                                                                        if (null != analyticalGroup)
                                                                        {
                                                                            // The new analytical group starts as a sorted copy
                                                                            // of the current group's ids; the picked analytical
                                                                            // ids are then removed from it.
                                                                            elemIdsInNewAnalyticalGroup = new SortedSet<string>(analyticalGroup.ElementIds);
                                                                        }

                                                                        if (null != elemIdsInNewAnalyticalGroup)
                                                                        {
                                                                            removedAnalyticalElemIds.ForEach(analyticalId => elemIdsInNewAnalyticalGroup.Remove(analyticalId));
                                                                        }

                                                                        // As on the physical side, an empty result gives no
                                                                        // new analytical group, and that side of the
                                                                        // association keeps its old id.
                                                                        if ((null != elemIdsInNewAnalyticalGroup) && elemIdsInNewAnalyticalGroup.Any())
                                                                        {
                                                                            newAnalyticalGroup = elemGroupsRepo.Find(localRefId, elemIdsInNewAnalyticalGroup);
                                                                            if (null == newAnalyticalGroup)
                                                                            {

                                                                                newAnalyticalGroup = new LightboxCore.Model.ElementsGroup { ReferenceId = localRefId, ElementIds = elemIdsInNewAnalyticalGroup };
                                                                                newAnalyticalGroup = elemGroupsRepo.Add(newAnalyticalGroup);
                                                                            }
                                                                        }
                                                                    }


                                                                    // Assign new groups to new association, then delete the old association and add the new one instead.
                                                                    if ((null != newPhysicalGroup) || (null != newAnalyticalGroup))
                                                                    {
                                                                        // The rebuilt association starts as a copy of the
                                                                        // old one, so fields that are not overwritten below
                                                                        // keep their original values.
                                                                        var newAssociation = new LightboxCore.Model.Association(association);
                                                                        if ((null != newPhysicalGroup))
                                                                        {
                                                                            // The new physical group goes on the side where the
                                                                            // picked element was found, and that side is flagged
                                                                            // as a group.
                                                                            if (bHostedInExternal)
                                                                            {
                                                                                newAssociation.ExternalId = newPhysicalGroup.Id.ToString();
                                                                                newAssociation.IsExternalGroup = true;
                                                                            }
                                                                            else if (bHostedInLocal)
                                                                            {
                                                                                newAssociation.LocalId = newPhysicalGroup.Id.ToString();
                                                                                newAssociation.IsLocalGroup = true;
                                                                            }
                                                                        }
                                                                        if ((null != newAnalyticalGroup))
                                                                        {
                                                                            // The new analytical group goes on the side opposite
                                                                            // the picked element, mirroring the physical
                                                                            // assignment above.
                                                                            if (bHostedInExternal)
                                                                            {
                                                                                newAssociation.LocalId = newAnalyticalGroup.Id.ToString();
                                                                                newAssociation.IsLocalGroup = true;
                                                                            }
                                                                            else if (bHostedInLocal)
                                                                            {
                                                                                newAssociation.ExternalId = newAnalyticalGroup.Id.ToString();
                                                                                newAssociation.IsExternalGroup = true;
                                                                            }
                                                                        }

                                                                        // The old association is removed before the new one
                                                                        // is validated. On a failed add, a failure is posted
                                                                        // and the unit of work is cancelled, so the removal
                                                                        // is undone.
                                                                        if (assocsRepo.Remove(association))
                                                                        {
                                                                            // add the new one
                                                                            if (LightboxDB.RevitAssociationsHelper.CanAddPhysicalAnalyticalAssociation(uidoc.Document, newAssociation))
                                                                            {

                                                                                // AddAssociation returning null is treated as
                                                                                // failure: a failure is posted and the whole edit is
                                                                                // rolled back, which restores the removed
                                                                                // association.
                                                                                if (null == LightboxCore.AssociationsRepoHelper.AddAssociation(lightboxProjectId, newAssociation))
                                                                                {
                                                                                    failureMessageToShow = new FailureMessage(RvtFailureMessages.CanNotCreateAssociation);
                                                                                    finalCommit = false;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // The document-level check rejected the rebuilt
                                                                                // association, so the edit is rolled back in the
                                                                                // same way as a failed add.
                                                                                failureMessageToShow = new FailureMessage(RvtFailureMessages.CanNotCreateAssociation);
                                                                                finalCommit = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // The old association could not be removed. A
                                                                            // failure is posted, but finalCommit stays true, so
                                                                            // the group changes made above are still committed.
                                                                            failureMessageToShow = new FailureMessage(RvtFailureMessages.CanNotCreateAssociation);
                                                                        }
                                                                    }
                                                                }

                                                                // show failure message
                                                                if (null != failureMessageToShow)
                                                                {
                                                                    // The failing elements are the union of all picked
                                                                    // physical and analytical element ids. Union removes
                                                                    // duplicates, so an id picked twice is reported
                                                                    // once.
                                                                    ICollection<ElementId> failingElements = new List<ElementId>();
                                                                    if (null != refsPhysicalToRemove)
                                                                    {
                                                                        failingElements = failingElements.AsEnumerable().Union(refsPhysicalToRemove.Select(x => x.ElementId)).ToList();
                                                                    }
                                                                    if (null != refsAnalyticalToRemove)
                                                                    {
                                                                        failingElements = failingElements.AsEnumerable().Union(refsAnalyticalToRemove.Select(x => x.ElementId)).ToList();
                                                                    }
                                                                    failureMessageToShow.SetFailingElements(failingElements);
                                                                    uidoc.Document.PostFailure(failureMessageToShow);
                                                                }

                                                                // finalCommit is set to false only when the rebuilt
                                                                // association could not be added after the removal.
                                                                if (finalCommit)
                                                                {
                                                                    // The unit of work is committed before the Revit
                                                                    // transaction, so repository changes are applied
                                                                    // before the transaction that holds them is closed.
                                                                    unitOfWork.Commit();
                                                                    tx.Commit();
                                                                }
                                                                else
                                                                {
                                                                    // The unit of work is cancelled before the
                                                                    // transaction is rolled back, reversing the pairing
                                                                    // used on success.
                                                                    unitOfWork.Cancel();
                                                                    tx.RollBack();
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                // On an exception, only the message is logged. The
                                                                // transaction is rolled back if it is still open,
                                                                // and the unit of work is disposed without an
                                                                // explicit commit or cancel.
                                                                Application.PostInHouseDbgWarn(ex.Message, "Jordan Miller", "2021/10/08");
                                                                if (TransactionStatus.Started == tx.GetStatus())
                                                                {
                                                                    tx.RollBack();
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Reached when the user pressed Finish on both
                                                    // pickers without selecting anything.
                                                    System.Windows.MessageBox.Show("No element was removed from the association.");
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Shown when either side of the association has no ids.
                                    System.Windows.MessageBox.Show("Invalid association!");
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the transaction block, including a cancelled
                // pick, logs its message, and lets the method return normally.
                Application.PostInHouseDbgWarn(ex.Message, "Jordan Miller", "2021/10/08");
            }

            return Result.Succeeded;
        }
    }
}
