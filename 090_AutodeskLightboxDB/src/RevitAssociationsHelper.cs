/*
 * Keeps Revit elements and the Lightbox association repositories in step: it checks whether a
 * physical/analytical association may be added, creates one (grouping sides that have several
 * elements), finds the counterparts of an element, removes associations, and reports repository
 * changes back to Revit. Each entry point resolves the Lightbox project id from the document and
 * fetches repositories from Engine for that id. Associations whose ReferenceId equals the local
 * project reference id join two elements of the same document; other reference ids point to linked
 * external data. Repository writes run inside a UnitOfWork and are committed only when something
 * was actually added or removed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Autodesk.Revit.DB;
using LightboxCore;
using LightboxCore.Repository;
using LightboxCore.Model;
using AdpSDKCSharpWrapper;
using LightboxCoreImpl.UnitOfWork;
using Autodesk.CoordinationModelDB;
using AddInJournalClient;
using Reference = Autodesk.Revit.DB.Reference;

namespace Autodesk.LightboxDB
{
    /// <summary>
    /// Helper class holding methods to serve as IExternalData implementation.
    /// </summary>
    internal static class RevitAssociationsHelper
    {
        /// <summary>
        /// Returns true only when the association targets the local project reference and none of
        /// its element ids, on either side, already takes part in an association against that
        /// reference. A null document or association, a missing references or associations
        /// repository, or a reference mismatch all give false.
        /// </summary>
        internal static bool CanAddPhysicalAnalyticalAssociation(Document doc, Association assoc)
        {
            bool result = false;

            if ((null == doc) || (null == assoc))
            {
                return result;
            }

            string projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
            // The references repository is fetched only to confirm the project's repositories
            // exist; its value is not used further.
            IReferencesRepository referencesRepo = Engine.GetReferencesRepository(projectId);

            if (null != referencesRepo)
            {
                int localReferenceId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
                // A negative local reference id means the local project has no valid reference, so
                // nothing can be added. For example, with a local reference id of 3, an
                // association whose ReferenceId is 5 is rejected at once.
                if (0 <= localReferenceId && localReferenceId == assoc.ReferenceId)
                {
                    IAssociationsRepository assocRepo = Engine.GetAssociationsRepository(projectId);

                    if (null != assocRepo)
                    {
                        HashSet<string> localIds;
                        HashSet<string> externalIds;
                        // Splits the association's ids into those on its local side and those on
                        // its external side; either set may come back null and is then skipped.
                        AssociationsRepoHelper.GetLocalAndExternalElementIdsFromAssociation(projectId, assoc, out localIds, out externalIds);

                        // Merging both sides into one set means an id that appears on both sides
                        // is looked up only once.
                        HashSet<string> elemIds = new HashSet<string>();

                        if (null != localIds)
                        {
                            foreach (var id in localIds)
                            {
                                elemIds.Add(id);
                            }
                        }

                        if (null != externalIds)
                        {
                            foreach (var id in externalIds)
                            {
                                elemIds.Add(id);
                            }
                        }

                        bool assocFound = false;

                        foreach (var id in elemIds)
                        {
                            // Any existing association found for any id against the local
                            // reference blocks the new one; if both id sets are empty the loop
                            // does not run and the result is true.
                            IEnumerable<Association> externalAssocByLocalId = AssociationsRepoHelper.GetAssociations(projectId, id, localReferenceId);

                            if (null != externalAssocByLocalId && externalAssocByLocalId.Any())
                            {
                                assocFound = true;
                                break;
                            }
                        }
                        
                        result = !assocFound;
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Links a set of physical elements to a set of analytical elements of the same document
        /// through one association. Physical ids go on the local side and analytical ids on the
        /// external side, both against the local project reference. A side with more than one
        /// element is replaced by the id of an elements group holding all of them. Returns true
        /// only when the association was added and the unit of work committed.
        /// </summary>
        public static bool CreateManyToManyAssociation(
           Document doc,
           System.Collections.Generic.IList<Reference> physicalElemRefs,
           System.Collections.Generic.IList<Reference> anayticalElemRefs)
        {
            bool result = false;
            var projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
            // All repository changes below, including new groups and the new reference, are
            // committed together; if the method leaves before Commit, the unit of work is disposed
            // without being committed.
            using (var uow = new UnitOfWork(projectId, RevitRepoStorageHelper.Instance))
            {
                // SortedSet drops duplicate references to the same element and gives a fixed
                // order, so ElementAt(0) below always picks the first id in sorted order.
                SortedSet<string> analyticalElemIds = new SortedSet<string>();
                foreach (var analyticalElemRef in anayticalElemRefs)
                {
                    analyticalElemIds.Add(Utils.GetIdFor_Reference_ToLocalElement(doc, analyticalElemRef));
                }

                SortedSet<string> physicalElemIds = new SortedSet<string>();
                foreach (var physicalElemRef in physicalElemRefs)
                {
                    physicalElemIds.Add(Utils.GetIdFor_Reference_ToLocalElement(doc, physicalElemRef));
                }

                var refsRepo = Engine.GetReferencesRepository(projectId);
                if (null != refsRepo)
                {
                    var localProjectRefId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
                    // The local project reference is looked up by id and created when absent, so
                    // the association always has a reference to point at.
                    var reference = ReferencesRepoHelper.FindReference(projectId, localProjectRefId);

                    if (null == reference)
                    {
                        reference = ReferencesRepoHelper.AddReferenceForLocalProject(projectId);
                    }

                    if (null != reference)
                    {
                        // Takes the id from the found or newly added reference, which covers the
                        // case where a new reference was just created.
                        localProjectRefId = reference.Id;
                        // Both sides must hold at least one element; with either side empty no
                        // association is created and false is returned.
                        if (null != analyticalElemIds && analyticalElemIds.Any() && null != physicalElemIds && physicalElemIds.Any())
                        {
                            // These first ids are used as-is when a side has a single element, and
                            // are replaced by a group id otherwise.
                            string analyticalEltId = analyticalElemIds.ElementAt(0);
                            string physicalEltId = physicalElemIds.ElementAt(0);

                            bool isExternalGroup = false;
                            bool isLocalGroup = false;

                            var elemGroupsRepo = Engine.GetElementsGroupsRepository(projectId);
                            if (null != elemGroupsRepo)
                            {
                                // Example: analytical ids {"a1","a2"} give Count 2, so a group
                                // holding both is found or created and its id becomes the external
                                // side; a single physical id {"p1"} stays as "p1".
                                if (analyticalElemIds.Count > 1)
                                {
                                    // Reuses an existing group with the same reference and the
                                    // same set of element ids instead of creating a duplicate
                                    // group.
                                    var analyticalGroup = elemGroupsRepo.Find(localProjectRefId, analyticalElemIds);
                                    if (null == analyticalGroup)
                                    {
                                        analyticalGroup = new ElementsGroup();
                                        analyticalGroup.ReferenceId = localProjectRefId;
                                        analyticalGroup.ElementIds = new SortedSet<string>(analyticalElemIds);
                                        analyticalGroup = elemGroupsRepo.Add(analyticalGroup);
                                    }

                                    if (null != analyticalGroup)
                                    {
                                        analyticalEltId = analyticalGroup.Id.ToString();
                                        // The analytical side is the association's external side,
                                        // so a grouped analytical side sets IsExternalGroup.
                                        isExternalGroup = true;
                                    }
                                }

                                if (physicalElemIds.Count > 1)
                                {
                                    var physicalGroup = elemGroupsRepo.Find(localProjectRefId, physicalElemIds);
                                    if (null == physicalGroup)
                                    {
                                        physicalGroup = new ElementsGroup();
                                        physicalGroup.ReferenceId = localProjectRefId;
                                        physicalGroup.ElementIds = new SortedSet<string>(physicalElemIds);
                                        physicalGroup = elemGroupsRepo.Add(physicalGroup);
                                    }

                                    if (null != physicalGroup)
                                    {
                                        physicalEltId = physicalGroup.Id.ToString();
                                        // The physical side is the association's local side, so a
                                        // grouped physical side sets IsLocalGroup.
                                        isLocalGroup = true;
                                    }
                                }
                            }

                            var assocRepo = Engine.GetAssociationsRepository(projectId);
                            if (null != assocRepo)
                            {
                                Association linkingAssoc = new Association(physicalEltId, localProjectRefId, analyticalEltId, -1, -1);
                                linkingAssoc.IsLocalGroup = isLocalGroup;
                                linkingAssoc.IsExternalGroup = isExternalGroup;

                                // Commit happens only when AddAssociation returns the stored
                                // association; a null return leaves the result false.
                                if (null != AssociationsRepoHelper.AddAssociation(projectId, linkingAssoc))
                                {
                                    uow.Commit();
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the elements associated with one element, splitting them into references in this
        /// document and, for links to other projects, sets of external ids keyed by the external
        /// data type element id. The element is first classified as coming from linked external
        /// data or as a local element, and the associations are searched from the matching side.
        /// </summary>
        internal static void GetValidCounterpartsForElement(Document doc, Reference elemRef, out System.Collections.Generic.IList<Reference> localCounterparts, out System.Collections.Generic.Dictionary<ElementId, System.Collections.Generic.HashSet<string>> externalCounterparts)
        {
            localCounterparts = new System.Collections.Generic.List<Reference>();
            externalCounterparts = new System.Collections.Generic.Dictionary<ElementId, System.Collections.Generic.HashSet<string>>();
            if (null != doc && null != elemRef && null != elemRef)
            {
                Element e = doc.GetElement(elemRef.ElementId);

                if (null != e)
                {
                    string projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);

                    int externRefId = -1;
                    string localId = null;

                    bool isExternal = false;
                    // A non-blank original external id marks the element as belonging to linked
                    // external data rather than the host document.
                    string origId = ExternalDataTypeManager.GetOriginalExternalId(doc, elemRef);
                    if (!string.IsNullOrWhiteSpace(origId))
                    {
                        int localIdLength;
                        // For an external element both the reference id of its link and its id
                        // within that link are read from the Revit reference.
                        Utils.GetDataFor_Reference_ToExternalElement(doc, elemRef, out externRefId, out localId, out localIdLength);
                        isExternal = true;
                    }
                    else
                    {
                        localId = Utils.GetIdFor_Reference_ToLocalElement(doc, elemRef);
                        // A local element is identified against the local project reference.
                        externRefId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
                    }

                    if (!string.IsNullOrWhiteSpace(localId))
                    {
                        if (isExternal)
                        {
                            // The element sits on the external side of these associations, so
                            // their local sides are the counterparts, resolved as references in
                            // this document.
                            IEnumerable<Association> assocsByExternal = AssociationsRepoHelper.GetAssociationsByExternal(projectId, localId, externRefId);
                            foreach (Association assoc in assocsByExternal)
                            {
                                Utils.GetRvtReferences(doc, projectId, assoc.IsLocalGroup, assoc.LocalId, ref localCounterparts);
                            }
                        }
                        else
                        {
                            int localProjRefId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
                            IEnumerable<Association> assocsByLocal = AssociationsRepoHelper.GetAssociationsByLocal(projectId, localId);
                            foreach (Association assoc in assocsByLocal)
                            {
                                // Associations whose reference cannot be found are skipped.
                                LightboxCore.Model.Reference assocRef = ReferencesRepoHelper.FindReference(projectId, assoc.ReferenceId);
                                if (null != assocRef)
                                {
                                    // An association on the local project reference has its
                                    // external side in this document too, so it yields local
                                    // references.
                                    if (localProjRefId == assoc.ReferenceId)
                                    {
                                        Utils.GetRvtReferences(doc, projectId, assoc.IsExternalGroup, assoc.ExternalId, ref localCounterparts);
                                    }
                                    else
                                    {
                                        ElementId etId = ElementId.InvalidElementId;
                                        // Otherwise the reference's project and lineage ids select
                                        // the external data type in this document; etId receives
                                        // that type's element id, and associations whose type is
                                        // not found are dropped.
                                        ExternalDataType externalDataType = ExternalDataTypeUtils.GetExternalDataTypeInstance(doc, assocRef.ProjectId, assocRef.LineageId, out etId);
                                        if (null != externalDataType)
                                        {
                                            System.Collections.Generic.HashSet<string> elemIds = null;
                                            // Ids are gathered per external data type. Example:
                                            // two associations to the same link with external ids
                                            // "x" and "y" give one entry etId -> {"x","y"}.
                                            if (!externalCounterparts.TryGetValue(etId, out elemIds))
                                            {
                                                elemIds = new System.Collections.Generic.HashSet<string>() { assoc.ExternalId };
                                            }
                                            else
                                            {
                                                elemIds.Add(assoc.ExternalId);
                                            }

                                            externalCounterparts[etId] = elemIds;
                                        }
                                    }
                                }
                            }

                            // Besides being the local side, a local element can be the external
                            // side of associations on the local project reference; their local
                            // sides are added as well.
                            LightboxCore.Model.Reference localRef = ReferencesRepoHelper.FindReference(projectId, localProjRefId);
                            if (null != localRef)
                            {
                                IEnumerable<Association> assocsByExternalId = AssociationsRepoHelper.GetAssociationsByExternal(projectId, localId, localProjRefId);
                                foreach (Association assoc in assocsByExternalId)
                                {
                                    Utils.GetRvtReferences(doc, projectId, assoc.IsLocalGroup, assoc.LocalId, ref localCounterparts);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the local counterpart of a physical or analytical element in the same document,
        /// or an empty list. Only the first matching association is used in each case.
        /// </summary>
        internal static void GetValidLocalCounterpartsForAnalyticalOrPhysicalElement(Document doc, Reference elemRef, out System.Collections.Generic.IList<Reference> localCounterparts)
        {
            localCounterparts = new System.Collections.Generic.List<Reference>();
            // A null document or reference, or an invalid element id, returns the empty list.
            if (null == doc
                || null == elemRef
                || elemRef.ElementId == ElementId.InvalidElementId)
            {
                return;
            }

            string projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);

            string localId = null;
            localId = Utils.GetIdFor_Reference_ToLocalElement(doc, elemRef);

            // Elements that yield no local id have no associations to search.
            if (String.IsNullOrWhiteSpace(localId))
            {
                return;
            }
            var localReferenceId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
            // A physical element is the local side of its association, so the external side of the
            // first association on the local project reference gives the counterpart.
            if (Autodesk.Revit.DB.Structure.AnalyticalToPhysicalAssociationManager.IsPhysicalElement(doc, elemRef.ElementId))
            {
                var assocs = AssociationsRepoHelper.GetAssociationsByLocal(projectId, localId);
                foreach (var assoc in assocs)
                {
                    // Associations on other references point to linked data and are passed over.
                    if (localReferenceId == assoc.ReferenceId)
                    {
                        Utils.GetRvtReferences(doc, projectId, assoc.IsExternalGroup, assoc.ExternalId, ref localCounterparts);
                        return;
                    }
                }
            }
            else if (Autodesk.Revit.DB.Structure.AnalyticalToPhysicalAssociationManager.IsAnalyticalElement(doc, elemRef.ElementId))
            {
                // An analytical element is the external side, so the local side of the first
                // association found gives the counterpart.
                var assocs = AssociationsRepoHelper.GetAssociationsByExternal(projectId, localId, localReferenceId);
                foreach (var assoc in assocs)
                {
                    Utils.GetRvtReferences(doc, projectId, assoc.IsLocalGroup, assoc.LocalId, ref localCounterparts);
                    return; //we should not have more than 1 associations by external id
                }
            }
        }

        /// <summary>
        /// Removes every association that involves any of the given elements, whether the element
        /// is local or comes from linked external data, and commits all removals at once.
        /// </summary>
        internal static bool RemoveAssociationsFromLightboxRepos(Document doc, System.Collections.Generic.IList<Reference> elemRefs)
        {
            bool result = false;
            if ((null != doc) && (null != elemRefs))
            {
                var projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                using (var uow = new UnitOfWork(projectId, RevitRepoStorageHelper.Instance))
                {
                    bool assocsDeleted = false;
                    foreach (Reference elemRef in elemRefs)
                    {
                        // A reference with a local id is taken as a local element; otherwise it is
                        // read as an external element, which gives both its id within the link and
                        // the link's reference id.
                        var localId = Utils.GetIdFor_Reference_ToLocalElement(doc, elemRef);
                        var externRefId = -1;

                        if (!String.IsNullOrEmpty(localId))
                        {
                            externRefId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
                        }
                        else
                        {
                            int localIdLength = 0;
                            Utils.GetDataFor_Reference_ToExternalElement(doc, elemRef, out externRefId, out localId, out localIdLength);
                        }

                        // Collects the associations for this id on the chosen reference.
                        IEnumerable<Association> assocs = AssociationsRepoHelper.GetAssociations(projectId, localId, externRefId);
                        var assocRepo = Engine.GetAssociationsRepository(projectId);

                        if (null != assocRepo)
                        {
                            assocRepo.RemoveRange(assocs);
                            // The flag is set whenever the repository exists, so the unit of work
                            // is committed even when no association matched.
                            assocsDeleted = true;
                        }
                    }

                    if (assocsDeleted)
                    {
                        uow.Commit();
                        result = true;
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Removes the associations of the given element ids, using each ElementId's string form as
        /// the Lightbox element id. Matches on either side are gathered first and removed together
        /// inside a Revit transaction and a unit of work.
        /// </summary>
        internal static bool RemoveAssociationsFromLightboxRepos(Document doc, System.Collections.Generic.IList<ElementId> elemIds)
        {
            bool result = false;

            if ((null != doc)
                && (null != elemIds))
            {
                var projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);

                var assocRepo = Engine.GetAssociationsRepository(projectId);
                // An empty repository is skipped at once, and false is returned.
                if (null != assocRepo && assocRepo.Any())
                {
                    var assocsDeleted = new System.Collections.Generic.List<Association>();
                    bool found = false;
                    foreach (ElementId elemId in elemIds)
                    {
                        string elemIdString = elemId.ToString();
                        if (!string.IsNullOrEmpty(elemIdString))
                        {
                            // Associations where the element is the local side, on any reference.
                            IEnumerable<Association> assocs = AssociationsRepoHelper.GetAssociationsByLocal(projectId, elemIdString);
                            if (null != assocs && assocs.Any())
                            {
                                assocsDeleted.AddRange(assocs);
                                found = true;
                            }

                            //find references to other projects
                            var localReferenceId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
                            // The local project reference must exist before searching for
                            // associations where the element is the external side.
                            LightboxCore.Model.Reference reference = ReferencesRepoHelper.FindReference(projectId, localReferenceId);
                            if (null != reference)
                            {
                                // Associations where the element is the external side on the local
                                // project reference.
                                assocs = AssociationsRepoHelper.GetAssociationsByExternal(projectId, elemIdString, localReferenceId);
                                if (null != assocs && assocs.Any())
                                {
                                    assocsDeleted.AddRange(assocs);
                                    found = true;
                                }
                            }
                        }
                    }

                    // Nothing is removed, and no transaction is opened, when no association
                    // matched.
                    if (found)
                    {
                        bool startedTrans = false;

                        // Delayed mini warnings are set on the failure options used when this
                        // transaction is committed.
                        using (Transaction trans = new Transaction(doc, Properties.Resources.String_RemoveAssociationsForDelElemsOnDocUpgrade))
                        {
                            var failureHandlingOptions = trans.GetFailureHandlingOptions();
                            failureHandlingOptions.SetDelayedMiniWarnings(true);
                            // A transaction is started only when the document is not already
                            // inside one and can be edited; otherwise the removal runs without a
                            // new transaction.
                            if (!doc.IsModifiable && !doc.IsReadOnly)
                            {
                                startedTrans = (TransactionStatus.Started == trans.Start());
                            }

                            // The collected associations are removed and committed as one unit of
                            // work.
                            using (var uow = new UnitOfWork(projectId, RevitRepoStorageHelper.Instance))
                            {
                                assocRepo.RemoveRange(assocsDeleted);

                                uow.Commit();
                                result = true;
                            }

                            // Only a transaction started by this method is committed here.
                            if(startedTrans)
                                trans.Commit(failureHandlingOptions);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Removes physical/analytical associations of the given elements and commits once when at
        /// least one removal happened. An empty or null list returns false without touching the
        /// repository.
        /// </summary>
        internal static bool RemoveAnalyticalPhysicalAssociationsFromLightboxRepos(Document doc, System.Collections.Generic.IList<Reference> elemRefs)
        {
            bool result = false;
            if ((null != doc) && (null != elemRefs) && elemRefs.Any())
            {
                var projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                var assocRepo = Engine.GetAssociationsRepository(projectId);
                if (null != assocRepo)
                {
                    using (var uow = new UnitOfWork(projectId, RevitRepoStorageHelper.Instance))
                    {
                        bool found = false;

                        // This function is called when we need to delete physical/analytical assocs
                        // This function looks only for ASSOCIATIONS BY LOCAL ID
                        // No associations BY EXTERNAL ID are allowed for this kind of assocs
                        foreach (Reference elemRef in elemRefs)
                        {
                            // Elements without a local id are skipped.
                            var localId = Utils.GetIdFor_Reference_ToLocalElement(doc, elemRef);

                            if (!string.IsNullOrEmpty(localId))
                            {
                                var localReferenceId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
                                LightboxCore.Model.Reference reference = ReferencesRepoHelper.FindReference(projectId, localReferenceId);
                                if (null != reference)
                                {
                                    IEnumerable<Association> assocs = AssociationsRepoHelper.GetAssociationsByLocal(projectId, localId);

                                    if (null != assocs && assocs.Any())
                                    {
                                        foreach (Association assoc in assocs)
                                        {
                                            // Only associations on the local project reference are
                                            // removed here; links to other projects are kept.
                                            if (assoc.ReferenceId == localReferenceId)
                                            {
                                                // Remove reports success per association, and only a
                                                // successful removal counts toward the commit.
                                                if (assocRepo.Remove(assoc))
                                                {
                                                    found = true;
                                                }
                                            }
                                        }
                                    }

                                    // Try to remove associations BY EXTERNAL ID 
                                    // associations by EXTERNAL ID that refer to the local project reference are possible ONLY with
                                    // multiple elements groups which are a bug - THIS SHOULD NEVER HAPPEN
                                    assocs = AssociationsRepoHelper.GetAssociationsByExternal(projectId, localId, localReferenceId);
                                    if (null != assocs && assocs.Any())
                                    {
                                        // Every association found by the element's id on the
                                        // external side of the local project reference is removed
                                        // as well.
                                        assocRepo.RemoveRange(assocs);
                                        found = true;
                                    }
                                }
                            }
                        }

                        // Without any removal the unit of work is disposed uncommitted and false
                        // is returned.
                        if (found)
                        {
                            uow.Commit();
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Turns a change set of the association repository into a list of changed Revit element
        /// ids and passes it to Revit's analytical/physical manager and the Lightbox client
        /// manager. Nothing is reported when the change set holds no association changes.
        /// </summary>
        internal static void AssociationsRepoUpdated(Document doc, ChangeSet cs)
        {
            if ((null != doc) && (null != cs))
            {
                RepoData<Association> assocsChanges = cs.GetRepoData<Association>();
                if (null != assocsChanges && assocsChanges.Any())
                {
                    string projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                    System.Collections.Generic.IList<Reference> elemRefs = new List<Reference>();
                    // Elements of added and removed associations are both counted as changed.
                    foreach (Association assoc in assocsChanges.EntsAdded.Values)
                    {
                        Utils.GetRvtReferences(doc, projectId, assoc, ref elemRefs);
                    }
                    foreach (Association assoc in assocsChanges.EntsRemoved.Values)
                    {
                        Utils.GetRvtReferences(doc, projectId, assoc, ref elemRefs);
                    }
                    // For a modified association both the old and the new version are resolved, so
                    // elements that were dropped from it are reported too.
                    foreach (OldNew<Association> assocOldNew in assocsChanges.EntsModified.Values)
                    {
                        Utils.GetRvtReferences(doc, projectId, assocOldNew.Old, ref elemRefs);
                        Utils.GetRvtReferences(doc, projectId, assocOldNew.New, ref elemRefs);
                    }

                    // A set removes duplicate ids when the same element appears in several
                    // associations.
                    System.Collections.Generic.ISet<ElementId> changedIds = new System.Collections.Generic.HashSet<ElementId>();
                    foreach (Reference elemRef in elemRefs)
                    {
                        changedIds.Add(elemRef.ElementId);
                    }

                    Autodesk.Revit.DB.Structure.AnalyticalToPhysicalAssociationManager.SetAssociationsChanged(doc, changedIds);
                    Autodesk.Revit.DB.LightboxClientManager.GetInstance().AssociationsRepoChanged(doc);
                }
            }
        }

        /// <summary>
        /// Reports whether any association points to the linked project described by the external
        /// data type.
        /// </summary>
        internal static bool ExternalLinkHasAssociations(Document doc, ExternalDataType edi)
        {
            bool result = false;

            string projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
            IReferencesRepository referencesRepo = Engine.GetReferencesRepository(projectId);

            if (null != referencesRepo)
            {
                var props = edi.GetPropertiesInformation();

                string projectIdKvp = null;
                // The link's project id and item id select the reference; a missing property
                // leaves its value null for the lookup.
                props.TryGetValue(Autodesk.CoordinationModelDB.BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString(), out projectIdKvp);

                string projectLineageKvp = null;
                props.TryGetValue(Autodesk.CoordinationModelDB.BIM360ExternalDataTypeServer.LinkProperties.ItemId.ToString(), out projectLineageKvp);

                int referenceId = referencesRepo.FindReferenceId(projectIdKvp, projectLineageKvp);

                // A reference id of -1 or lower means the link has no reference in this project,
                // so the answer is false.
                if (-1 < referenceId)
                {
                    IAssociationsRepository assocRepo = Engine.GetAssociationsRepository(projectId);

                    if (null != assocRepo)
                    {
                        // Any association on that reference makes the answer true.
                        IEnumerable<Association> assocs = assocRepo.FindByExternalReferenceId(referenceId);

                        if ((null != assocs) && assocs.Any())
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fills both lists with the associations of one element, first by its own id and then by
        /// the id of every elements group containing it on the given reference. A null repository
        /// leaves both lists as passed in; otherwise the direct lookups replace their incoming
        /// values.
        /// </summary>
        internal static void FindLocalAndExternalAssociations(string strProjectId, int nRefId, IAssociationsRepository assocRepo, string strElementId, ref IEnumerable<Association> assocByLocal, ref IEnumerable<Association> assocByExternal)
        {
            if (null == assocRepo) return;

            // The local side is searched by id alone, whereas the external side is searched
            // together with the reference id.
            assocByLocal = assocRepo.FindByLocalId(strElementId);
            assocByExternal = assocRepo.FindByExternalId(nRefId, strElementId);

            //find by elements groups...
            IElementsGroupsRepository elementsGroupsRepo = Engine.GetElementsGroupsRepository(strProjectId);
            if (null != elementsGroupsRepo)
            {
                // Groups holding the element on the given reference; associations made on a group
                // id also apply to each of its members.
                IEnumerable<ElementsGroup> elementsGroups = elementsGroupsRepo.FindByElemIdAndRefId(strElementId, nRefId);
                if (null != elementsGroups && elementsGroups.Any())
                {
                    foreach (ElementsGroup elementsGroup in elementsGroups)
                    {
                        string elementsGroupId = elementsGroup.Id.ToString();
                        IEnumerable<Association> assocByLocal2 = assocRepo.FindByLocalId(elementsGroupId);
                        if (null != assocByLocal2)
                        {
                            // A null result from the direct lookup is replaced by the group result
                            // rather than combined with it.
                            if (null == assocByLocal)
                            {
                                assocByLocal = assocByLocal2;
                            }
                            else
                            {
                                // Union combines the sequences lazily and drops duplicates, so an
                                // association found both directly and through a group appears
                                // once.
                                assocByLocal = assocByLocal.Union(assocByLocal2);
                            }
                        }

                        IEnumerable<Association> assocByExternal2 = assocRepo.FindByExternalId(nRefId, elementsGroupId);
                        if (null != assocByExternal2)
                        {
                            if (null == assocByExternal)
                            {
                                assocByExternal = assocByExternal2;
                            }
                            else
                            {
                                assocByExternal = assocByExternal.Union(assocByExternal2);
                            }
                        }
                    }
                }
            }

        }
    }
}
