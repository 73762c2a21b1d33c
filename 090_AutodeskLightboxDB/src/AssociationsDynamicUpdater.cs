namespace Autodesk.LightboxDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.CoordinationModelDB;
    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.DB;

    using LightboxCore;
    using LightboxCoreImpl.UnitOfWork;
    using LightboxCore.Model;
    using LightboxCore.Repository;

    /// <summary>
    /// Updater to be registered with revit, responsible to remove Lightbox associations that point at elements that would be deleted (because their Revit External 
    /// Data server has been deleted).
    /// Note: uses an inner class to pass additional data to the Execute step ("PendingRemoveData").
    /// </summary>
    internal class AssociationsDynamicUpdater : IUpdater
    {
        #region Private fields

        /// <summary>
        /// Revit identifies this updater by this pair of GUIDs, so changing either one makes it a
        /// different updater for registration and triggers.
        /// </summary>
        private static UpdaterId _updaterId = new UpdaterId(new AddInId(new Guid("F8DDCB9B-9260-4B21-9F09-EA4622763B83")),
                                                     new Guid("C788EC8B-59AF-482E-A20A-08274FBBD20D"));

        /// <summary>
        /// Static state shared by every instance, keyed per open Document. Entries stay until
        /// Execute, ClearPendingAssociationsForDocument or RemoveData removes them.
        /// </summary>
        private static Dictionary<Document, PendingRemoveData> _pendingData = new Dictionary<Document, PendingRemoveData>();
        /// <summary>
        /// Ids gathered while a document is opened or upgraded. HandleElementsDeletedOnDocUpgrade
        /// consumes them.
        /// </summary>
        private static Dictionary<Document, List<ElementId>> _deletedIdsOnDocUpgrade = new Dictionary<Document, List<ElementId>>();

        /// <summary>
        /// Inner class to store the data that need to be passed to the Execute step.
        /// Note: elements are added to the pending data set inside Change step and associations are removed when Execute is called
        /// so we can report what associations are affected (for a Change step a report is not possible).
        /// </summary>
        private class PendingRemoveData
        {
            public List<Association> Associations; // a Lightbox model identifier
            public ElementId EDITypeId;
            public ElementId EDIInstanceId;
            /// <summary>
            /// -1 means no reference has been set. CompleteDeletion looks the reference up by this
            /// id.
            /// </summary>
            public int ReferenceId = -1;
        }

        #endregion

        #region Associations removal on Revit element deletion

        /// <summary>
        /// Add "lightbox associations to remove" for specified doc.
        ///     . used by LightboxAbstractExternalData to add associations that will be removed when user confirms external data delete (dialog posted by Revit for us)
        /// </summary>
        /// <param name="doc">Specifies for what doc to register data for.</param>
        /// <param name="nReferenceId">Specifies the reference id</param>
        /// <param name="assocs">Specifies the lightbox associations to remove.</param>
        /// <param name="typeId">Specifies the id of External Data Type.</param>
        /// <param name="instanceId">Specifies the id of External Data Instance.</param>
        public static void AddAssociationsToRemove(Document doc, int nReferenceId, IEnumerable<Association> assocs, ElementId typeId, ElementId instanceId)
        {
            // Null or empty input creates no entry, so Execute will not post the warning for this
            // doc.
            if (assocs == null || 
                !assocs.Any())
                return;

            PendingRemoveData entry = null;
            _pendingData.TryGetValue(doc, out entry);

            if (entry == null)
            {
                entry = new PendingRemoveData();
                entry.Associations = new List<Association>();
                _pendingData[doc] = entry;
            }

            // Associations build up across calls, but the reference and external data ids are
            // overwritten. Example: a call with reference 3 and then one with reference 5 leave
            // the associations from both calls under reference 5.
            entry.Associations.AddRange(assocs);
            entry.ReferenceId = nReferenceId;
            entry.EDITypeId = typeId;
            entry.EDIInstanceId = instanceId;
        }

        /// <summary>
        /// Add "lightbox associations to remove" for specified doc.
        ///     . used by LightboxAbstractExternalData to add associations that will be removed as part of a doc upgrade (where Revit will automatically delete the external data)
        /// </summary>
        /// <param name="doc">Specifies for what doc to register data for.</param>
        /// <param name="delIds">Specifies external data ids that will be deleted by Revit (on document upgrade pass).</param>
        internal static void AddElementsDeletedOnDocUpgrade(Document doc, List<ElementId> delIds)
        {
            // A null doc, a null list or an empty list is ignored.
            if (doc != null && 
                delIds != null &&
                delIds.Any())
            {
                List<ElementId> currValue = null;
                _deletedIdsOnDocUpgrade.TryGetValue(doc, out currValue);
                if (currValue != null)
                {
                    // The first list passed in is stored as is, so later calls append into that
                    // same list object.
                    _deletedIdsOnDocUpgrade[doc].AddRange(delIds);
                }
                else
                {
                    _deletedIdsOnDocUpgrade[doc] = delIds;
                }
            }
        }

        /// <summary>
        /// Handle dynamically registered deleted external data ids (deleted by Revit directly on somne document upgrade passes)
        /// and remove the links from Lightbox reposiory
        /// </summary>
        /// <param name="doc">Specifies the doc to for what to handle deletions.</param>
        /// <returns>true for success</returns>
        public static bool HandleElementsDeletedOnDocUpgrade(Document doc)
        {
            bool bRet = false;
            List<ElementId> deletionIds = null;
            if (_deletedIdsOnDocUpgrade.TryGetValue(doc, out deletionIds) &&
                deletionIds != null &&
                deletionIds.Any())
            {
                // The entry is removed before the repository call, so these ids are not handled
                // again on a later call, whatever the call returns.
                _deletedIdsOnDocUpgrade.Remove(doc);
                bRet = RevitAssociationsHelper.RemoveAssociationsFromLightboxRepos(doc, deletionIds);
            }

            return bRet;
        }

        #endregion

        #region IUpdater members

        /// <summary>
        /// Execute dynamic update step.
        /// </summary>
        /// <param name="data">Specifies data passed along from Revit dynamic update system.</param>
        public void Execute(UpdaterData data)
        {
            Document doc = data.GetDocument();

            if (doc != null && !doc.IsFamilyDocument)
            {

                // Handle Revit removed external data links
                if (data != null)
                {
                    var deletedIds = data.GetDeletedElementIds()?.ToList();
                    if (deletedIds != null && deletedIds.Any())
                    {
                        // While a document is opening, the ids are also kept for
                        // HandleElementsDeletedOnDocUpgrade. Removal from the repositories is
                        // still attempted right away below.
                        if (RevitRepoStorageHelper.Instance.DuringDocumentOpen == true)
                        {
                            AddElementsDeletedOnDocUpgrade(doc, deletedIds);
                        }


                        // Outside document open, leftover upgrade ids mean
                        // HandleElementsDeletedOnDocUpgrade has not run for this doc. Only a debug
                        // warning is posted.
                        if (RevitRepoStorageHelper.Instance.DuringDocumentOpen == false && _deletedIdsOnDocUpgrade.Keys.Contains(doc))
                        {
                            Application.PostInHouseDbgWarn("Why do we still have pending deleted ids for this document upgrade ?", "Dana Whitfield", "2023/07/28");
                        }

                        RevitAssociationsHelper.RemoveAssociationsFromLightboxRepos(doc, deletedIds);
                    }
                }


                // After update, if there is a post update failure 
                if (_pendingData.ContainsKey(doc))
                {
                    // Pending associations are not removed here. They are left for
                    // CompleteDeletion, and a warning is posted instead. An entry with nothing to
                    // remove is simply dropped.
                    if (_pendingData[doc] != null && 
                        _pendingData[doc].Associations != null &&
                        _pendingData[doc].Associations.Any())
                    {
                        PostError(doc);
                    }
                    else
                    {
                        _pendingData.Remove(doc);
                    }
                }
            }
        }

        /// <summary>
        /// Generates a post-update warning that some associations will be removed.
        /// </summary>
        /// <param name="doc">Specifies the Revit doc.</param>
        private void PostError(Document doc)
        {
            // The message offers a DetachElements resolution bound to the BIM360 external data
            // type server.
            FailureMessage fm = new FailureMessage(RvtFailureMessages.AssociationsWillBeDeleted);

            // Next    actions
            FailureResolution resolution = ExternalDataTypeServerFailureResolution.Create(BIM360ExternalDataTypeServer.Id);
            fm.AddResolution(FailureResolutionType.DetachElements, resolution);

            // Collect affected elements
            List<ElementId> affectedElements = new List<ElementId>();

            // Collect associations
            PendingRemoveData data = null;
            _pendingData.TryGetValue(doc, out data);
            if (data != null && 
                data.Associations != null && 
                data.Associations.Any())
            {
                foreach (var assoc in data.Associations)
                {
                    // LocalId holds a Revit element id as text. Entries that are empty or don't
                    // parse to a valid id are skipped rather than failing the message.
                    if (!string.IsNullOrEmpty(assoc.LocalId))
                    {
                        ElementId id = ElementId.InvalidElementId;
                        if (ElementId.TryParse(assoc.LocalId, out id) && id > ElementId.InvalidElementId)
                        {
                            affectedElements.Add(id);
                        }
                    }
                }
            }

            // Elements are attached only when at least one id parsed, so an empty list is never
            // passed.
            if (affectedElements.Count > 0)
            {
                fm.SetFailingElements(affectedElements);
                fm.SetAdditionalElements(affectedElements);
            }

            // Post message model
            doc.PostFailure(fm);
        }

        /// <summary>
        /// Complete pending removal operation.
        /// </summary>
        /// <param name="doc">Specifies the Revit doc.</param>
        public static void CompleteDeletion(Document doc)
        {
            // Collect data
            string lightboxId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);

            // Remove associations and the references
            PendingRemoveData data = null;
            // Nothing happens when there is no pending entry for the doc.
            if (_pendingData.TryGetValue(doc, out data))
            {
                // Complete removal
                using (UnitOfWork uow = new UnitOfWork(lightboxId, RevitRepoStorageHelper.Instance))
                {
                    IReferencesRepository refRepo = Engine.GetReferencesRepository(lightboxId);
                    if (refRepo != null)
                    {
                        // If no reference matches (for example ReferenceId still -1), nothing is
                        // removed and the associations stay pending. The unit of work is still
                        // committed.
                        LightboxCore.Model.Reference reference = refRepo.FindById(data.ReferenceId);
                        if (null != reference)
                        {
                            var assocRepo = Engine.GetAssociationsRepository(lightboxId);
                            if (assocRepo != null)
                                assocRepo.RemoveRange(data.Associations);

                            // remove the reference
                            refRepo.Remove(reference);

                            var changeRepo = Engine.GetChangesRepository(lightboxId);
											 if (changeRepo != null)
													 changeRepo.RemoveByReference(data.ReferenceId);

                            // Emptying the list makes the next Execute drop this entry instead of
                            // posting the warning again.
                            data.Associations.Clear();
                        }

                    }

                    uow.Commit();
                }
            }
        }


        /// <summary>
        /// Clears pending associations to remove (in case they were skipped on export/sync operation) 
        /// </summary>
        /// <param name="doc">Specifies the Revit doc.</param>
        public static void ClearPendingAssociationsForDocument(Document doc)
        {
            // Upgrade ids are kept here, unlike in RemoveData.
            _pendingData.Remove(doc);
        }

        /// <summary>
        /// Remove pending operations information (in case they were intentionally skipped on export operation)
        /// </summary>
        /// <param name="doc">Specifies the Revit doc.</param>        
        public static void RemoveData(Document doc)
        {
            _pendingData.Remove(doc);
            _deletedIdsOnDocUpgrade.Remove(doc);
        }


        /// <summary>
        /// Return a short description of this updater. 
        /// </summary>
        /// <returns>The description string.</returns>
        public String GetAdditionalInformation()
        {
            return "Lightbox associations updater: Update associations for removed external data links";
        }

        /// <summary>
        /// Return the update's priority. 
        /// </summary>
        /// <returns>The update's priority</returns>
        public ChangePriority GetChangePriority()
        {
            // SharedParameters owned by other addins should be updated later. 
            // And we don't want to remove associations that other addins are interested in.
            return ChangePriority.SharedParameters;
        }

        /// <summary>
        /// Return the unique identifier of this updater.
        /// </summary>
        /// <returns>The unique identifier.</returns>
        public UpdaterId GetUpdaterId()
        {
            return _updaterId;
        }

        /// <summary>
        /// Return the name of this updater. 
        /// </summary>
        /// <returns>The name.</returns>
        public String GetUpdaterName()
        {
            return "Lightbox associations updater";
        }

        #endregion
    }

}
