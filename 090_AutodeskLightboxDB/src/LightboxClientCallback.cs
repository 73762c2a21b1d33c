/*
 * Connects Revit to the Lightbox repositories for analytical-to-physical associations and for
 * change tracking on links. LightboxClientCallback answers Revit's requests: it turns two element
 * groups into a many-to-many association, removes associations, and looks up counterparts through
 * the association repositories. Any lookup made while a document is opening records the element id
 * in a static per-document set. UpdateGraphicsForElementsThatRequestedAssociationInfoOnOpen later
 * empties that set into one graphics update request. LightboxClientManager is a lazily created
 * singleton that holds the callback and optional UI proxies, builds a ChangesStatus for a link
 * from the changes repository, and ends both the apply and ignore paths by acknowledging those
 * changes.
 */
using System;
using System.Collections.Generic;
using LightboxCore;
using LightboxCore.Model;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Linq;
using Autodesk.CoordinationModelDB;
using Autodesk.LightboxDB.Properties;
using Reference = Autodesk.Revit.DB.Reference;

namespace Autodesk.LightboxDB
{
    /// <summary>
    /// Implementation for ILightboxClientCallback
    /// This interface will be called by Revit.
    /// </summary>
    public class LightboxClientCallback : ILightboxClientCallback
    {
        /// <summary>
        /// Static, so every callback instance shares it and it lasts across calls. It maps each
        /// document to the ids whose counterparts were requested during document open. An entry is
        /// removed only when UpdateGraphicsForElementsThatRequestedAssociationInfoOnOpen flushes
        /// it.
        /// </summary>
        private static Dictionary<Document, HashSet<ElementId>> _elementsToUpdateGraphics = new Dictionary<Document, HashSet<ElementId>>();

        public bool HasTemporaryGraphicsOverrides(Document doc, ElementId idElem)
        {
            // Calls Revit's own LightboxClientManager in Autodesk.Revit.DB, not the
            // LightboxClientManager declared further down in this namespace.
            return Autodesk.Revit.DB.LightboxClientManager.GetInstance().HasTemporaryGraphicsOverrides(doc, idElem);
        }

        /// <summary>
        /// Returns false and posts nothing when doc is null. Otherwise it returns whatever
        /// CreateManyToManyAssociation reports, and on failure it also posts a document failure.
        /// </summary>
        public bool AddAssociationBetweenLocalElements(Document doc, ISet<ElementId> firstGroup, ISet<ElementId> secondGroup)
        {
            bool bOperationSucceeded = false;

            if (doc != null)
            {
                IList<Reference> analytical = new List<Reference>();
                IList<Reference> physical = new List<Reference>();

                // set flags for group operations - if the first group is analytical or physical, make sure the elements in the second group are inserted in complementary collections
                bool bSelectedAnalyticalfirst = firstGroup.Any() && AnalyticalToPhysicalAssociationManager.IsAnalyticalElement(doc, firstGroup.First());
                // Evaluated only when the first element is not analytical, so at most one flag is
                // true. If firstGroup is empty, or its first element is neither kind, both flags
                // are false: firstGroup then adds nothing and secondGroup adds elements of both
                // kinds.
                bool bSelectedPhysicalfirst = !bSelectedAnalyticalfirst && firstGroup.Any() && AnalyticalToPhysicalAssociationManager.IsPhysicalElement(doc, firstGroup.First());
                // into first group
                foreach (ElementId elId in firstGroup)
                {
                    Element elem = doc.GetElement(elId);
                    // An element in firstGroup whose kind differs from the first element's kind is
                    // skipped, for example a physical element when the first was analytical.
                    if (bSelectedAnalyticalfirst && AnalyticalToPhysicalAssociationManager.IsAnalyticalElement(doc, elId))
                    {
                        analytical.Add(new Reference(elem));
                    }
                    else if (bSelectedPhysicalfirst && AnalyticalToPhysicalAssociationManager.IsPhysicalElement(doc, elId))
                    {
                        physical.Add(new Reference(elem));
                    }
                }

                // for the local group we use the second group
                foreach (ElementId elId in secondGroup)
                {
                    Element elem = doc.GetElement(elId);
                    // The flags are negated here, so secondGroup fills the list complementary to
                    // firstGroup's. With analytical first, the analytical elements in secondGroup
                    // are dropped and its physical ones are kept.
                    if (!bSelectedAnalyticalfirst && AnalyticalToPhysicalAssociationManager.IsAnalyticalElement(doc, elId))
                    {
                        analytical.Add(new Reference(elem));
                    }
                    else if (!bSelectedPhysicalfirst && AnalyticalToPhysicalAssociationManager.IsPhysicalElement(doc, elId))
                    {
                        physical.Add(new Reference(elem));
                    }
                }
                // Physical references are passed before analytical ones. Either list may be empty,
                // for example when the two groups hold elements of the same kind.
                bOperationSucceeded = RevitAssociationsHelper.CreateManyToManyAssociation(doc, physical, analytical);
                if (!bOperationSucceeded)
                {
                    // build a list of collected elements that are eligible for association
                    FailureMessage fail = new FailureMessage(RvtFailureMessages.CanNotCreateAssociationAnalyticalToPhysical);
                    ICollection<ElementId> eligibleUserElements = new List<ElementId>();
                    // Union drops duplicate ids, so the failure marks each collected element once,
                    // with physical elements listed before analytical ones.
                    eligibleUserElements = eligibleUserElements.AsEnumerable().Union(physical.Select(x => x.ElementId)).ToList();
                    eligibleUserElements = eligibleUserElements.AsEnumerable().Union(analytical.Select(x => x.ElementId)).ToList();

                    // The failure is posted to the document rather than thrown, so the caller
                    // still receives false.
                    fail.SetFailingElements(eligibleUserElements);
                    // add this failure message to the document               
                    doc.PostFailure(fail);
                }
            }
            return bOperationSucceeded;
        }

        /// <summary>
        /// Returns false when doc is null or the id resolves to no element. Otherwise it wraps that
        /// single element in a Reference and returns the result of the helper's removal from the
        /// Lightbox repositories.
        /// </summary>
        public bool RemoveAssociationsForLocalElement(Document doc, ElementId id)
        {
            bool bOperationSucceeded = false;
            if (doc != null)
            {
                Element elem = doc.GetElement(id);
                if (elem != null)
                {
                    Reference tmp = new Reference(elem);
                    bOperationSucceeded = RevitAssociationsHelper.RemoveAssociationsFromLightboxRepos(doc, new List<Reference>() { tmp });
                }
            }
            return bOperationSucceeded;
        }

        /// <summary>
        /// Queries associations by external id, passing the string of localElemId, under the local
        /// project reference. It then expands the local side of each association into theSet.
        /// Returns an empty set when doc is null or no local project reference exists.
        /// </summary>
        public System.Collections.Generic.ISet<ElementId> GetExternalCounterParts(Document doc, ElementId localElemId)
        {
            ISet<ElementId> theSet = new HashSet<ElementId>();

            if (doc != null)
            {
                // While the document is still opening, the id is recorded so that its graphics can
                // be refreshed once opening has finished.
                if (RevitRepoStorageHelper.Instance.DuringDocumentOpen)
                {
                    AddElementToUpdateGraphics(doc, localElemId);
                }
                // call helper
                string strLBProjId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                // A negative value means there is no local project reference, so the empty set is
                // returned.
                int nProjRefId = LightboxCore.ReferencesRepoHelper.GetLocalProjectReferenceId(strLBProjId);
                if (nProjRefId > -1)
                {
                    var assocs = AssociationsRepoHelper.GetAssociationsByExternal(strLBProjId, localElemId.ToString(), nProjRefId);
                    foreach (var assoc in assocs)
                    {
                        // theSet is passed by ref, so the results from all associations gather in
                        // one HashSet, which removes duplicates.
                        Utils.GetCounterParts(strLBProjId, assoc.IsLocalGroup, assoc.LocalId, ref theSet);
                    }
                }
            }

            return theSet;
        }

        /// <summary>
        /// The counterpart of GetExternalCounterParts: it queries associations by local id, passing
        /// the string of externalElemId, and expands the external side of each one. No project
        /// reference id is needed here.
        /// </summary>
        public System.Collections.Generic.ISet<ElementId> GetLocalCounterParts(Document doc, ElementId externalElemId)
        {
            ISet<ElementId> theSet = new HashSet<Autodesk.Revit.DB.ElementId>();

            if (doc != null)
            {
                if (RevitRepoStorageHelper.Instance.DuringDocumentOpen)
                {
                    AddElementToUpdateGraphics(doc, externalElemId);
                }
                // call helper
                string strLBProjId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                var assocs = AssociationsRepoHelper.GetAssociationsByLocal(strLBProjId, externalElemId.ToString());
                foreach (var assoc in assocs)
                {
                    Utils.GetCounterParts(strLBProjId, assoc.IsExternalGroup, assoc.ExternalId, ref theSet);
                }
            }

            return theSet;
        }

        /// <summary>
        /// Only the exact string "ProcessChanges" goes to UIProxy.ProcessExternalChanges; any other
        /// value goes to UIProxyAssocs.ExecuteAllChangesRequests. If the proxy it needs is null,
        /// the call does nothing.
        /// </summary>
        public void ExecuteChangesRequestForElement(Document doc, ElementId id, string changeType)
        {
            if (doc != null)
            {
                if (changeType.Equals("ProcessChanges"))
                    LightboxClientManager.GetInstance().UIProxy?.ProcessExternalChanges(doc);
                else
                    LightboxClientManager.GetInstance().UIProxyAssocs?.ExecuteAllChangesRequests(doc);
            }
        }

        /// <summary>
        /// Ignores a null document and InvalidElementId. The first id recorded for a document
        /// creates its set, and the HashSet absorbs any repeated id.
        /// </summary>
        internal void AddElementToUpdateGraphics(Document doc, ElementId elemId)
        {
            if (null != doc && elemId != ElementId.InvalidElementId)
            {
                HashSet<ElementId> elements = null;
                _elementsToUpdateGraphics.TryGetValue(doc, out elements);

                if (elements != null)
                {
                    _elementsToUpdateGraphics[doc].Add(elemId);
                }
                else
                {
                    elements = new HashSet<ElementId>();
                    elements.Add(elemId);
                    _elementsToUpdateGraphics[doc] = elements;
                }
            }
        }

        /// <summary>
        /// The document's entry is removed before the update is requested, so a second call for the
        /// same document does nothing until new ids are recorded. The entry is removed only when it
        /// holds at least one id.
        /// </summary>
        public void UpdateGraphicsForElementsThatRequestedAssociationInfoOnOpen(Document doc)
        {
            HashSet<ElementId> elements = null;
            if (_elementsToUpdateGraphics.TryGetValue(doc, out elements))
            {
                if (elements != null && elements.Any())
                {
                    _elementsToUpdateGraphics.Remove(doc);
                    Autodesk.Revit.DB.LightboxClientManager.GetInstance().RequestGraphicalUpdateForElements(doc, elements);
                }
            }
        }
    }

    /// <summary>
    /// Singleton that contains an implementation for ILightboxClientCallback to be registered with Revit.
    /// This implementation will be called by Revit.
    ///
    /// Also provides an LightboxClient implementation for use in the application. This implementation
    /// will be called by the application.
    /// </summary>
    public class LightboxClientManager
    {
        #region Members
        //---------------------------------
        // register these with Revit
        private LightboxClientCallback _lbClientCallback = new LightboxClientCallback();        // Our client callback definition

        /// <summary>
        /// Static and created lazily by GetInstance on first use.
        /// </summary>
        private static LightboxClientManager Instance;  // singleton

        // interface IUIProxyAssociations, which assoc management UIs must implement 
        // (to refresh their assoc list, prompt user, etc)
        // This pointer can be null, in which case logic continues w/o any UI-related behavior
        private IUIProxyAssociations _uiProxyAssocs;
        /// <summary>
        /// Used by ExecuteChangesRequestForElement for "ProcessChanges" requests. It may be null,
        /// in which case those requests do nothing.
        /// </summary>
        private IUIProxy _uiProxy;
        #endregion//Members

        #region Properties
        public LightboxClientCallback LBClientCallback { get { return _lbClientCallback; } }
        /// <summary>
        /// The setter is internal, so only code in this assembly can attach or detach a UI.
        /// </summary>
        internal IUIProxyAssociations UIProxyAssocs { get { return _uiProxyAssocs; } set { _uiProxyAssocs = value; } }
        internal IUIProxy UIProxy { get { return _uiProxy; } set { _uiProxy = value; } }
        #endregion//Properties

        #region Methods
        public static LightboxClientManager GetInstance()
        {
            if (Instance == null)
            {
                Instance = new LightboxClientManager();
            }
            return Instance;
        }

        /// <summary>
        /// Turns a link instance into a reference id. It reads the link's BIM360 external data type
        /// instance, takes its project id and item id properties, finds the matching reference, and
        /// then delegates to the overload that takes a string and an int. Returns null for a null
        /// document, an invalid id, a link with no BIM360 instance, or no matching reference.
        /// </summary>
        public ChangesStatus GetChangesStatusFromRepo(Document doc, ElementId linkInstanceId)
        {
            ChangesStatus changesStatus = null;
            if (doc != null && linkInstanceId != ElementId.InvalidElementId)
            {
                string lightboxProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                //--------------
                // Get the backing region for the link
                ExternalDataType externalDataType = null;
                var linkHandles = ExternalDataTypeManager.GetExternalDataTypeInstances(doc, BIM360ExternalDataTypeServer.Id);
                linkHandles.TryGetValue(linkInstanceId, out externalDataType);
                if (externalDataType != null)
                {
                    IDictionary<string, string> propsInfo = externalDataType.GetPropertiesInformation();
                    string externalProjectId = null;
                    string externalModelId = null;
                    // If a property is missing, its id stays null and is still passed to
                    // FindReferenceId.
                    propsInfo.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString(), out externalProjectId);
                    propsInfo.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ItemId.ToString(), out externalModelId);

                    var refRepo = Engine.GetReferencesRepository(lightboxProjectId);
                    if (refRepo != null)
                    {
                        int refId = refRepo.FindReferenceId(externalProjectId, externalModelId);
                        // FindReferenceId is treated as returning a negative number when nothing
                        // matches, which leaves the result null.
                        if (refId > -1)
                        {
                            changesStatus = GetChangesStatusFromRepo(lightboxProjectId, refId);
                        }
                    }
                }
                //--------------
            }

            return changesStatus;
        }

        /// <summary>
        /// Returns null when either repository or the reference is missing. Otherwise it returns a
        /// status built from the reference's LastKnownVersion, even when there are no change
        /// records.
        /// </summary>
        public ChangesStatus GetChangesStatusFromRepo(string strLBProjectId, int nRefId)
        {
            ChangesStatus changesStatus = null;
            var changesRepo = Engine.GetChangesRepository(strLBProjectId);
            if (changesRepo != null)
            {
                var refRepo = Engine.GetReferencesRepository(strLBProjectId);
                if (refRepo != null)
                {
                    LightboxCore.Model.Reference reference = refRepo.FindById(nRefId);
                    if (null != reference)
                    {
                        changesStatus = new ChangesStatus(nRefId, reference.LastKnownVersion);

                        // Each change record for this reference is sorted by ChangeType. Added
                        // changes keep only the external id, while deleted and modified changes
                        // keep the whole record keyed by external id. Any other change type is
                        // ignored.
                        var collec = changesRepo.Find(nRefId);
                        if (collec != null)
                        {
                            foreach (var change in collec)
                            {
                                if (ChangeTypeEnum.Added == change.ChangeType)
                                {
                                    changesStatus.AddedElements.Add(change.ExternalId);
                                }
                                else if (ChangeTypeEnum.Deleted == change.ChangeType)
                                {
                                    changesStatus.DeletedElements.Add(change.ExternalId, change);
                                }
                                else if (ChangeTypeEnum.Modified == change.ChangeType)
                                {
                                    changesStatus.ModifiedElements.Add(change.ExternalId, change);
                                }
                            }
                        }
                    }
                }
            }

            return changesStatus;
        }

        /// <summary>
        /// Returns true only when at least one association of localId points at
        /// changesStatus.ReferenceId and its external ids were acknowledged. Returns false for a
        /// null document, a null or invalid id, a null status, a missing repository, or no matching
        /// association.
        /// </summary>
        public bool AcknowledgeChangesPerLocalElementPerExternalReference(Document doc, ElementId localId, ChangesStatus changesStatus)
        {
            bool hasChanges = false;
            if (null == doc)
                return hasChanges;
            if (null == localId || ElementId.InvalidElementId == localId)
                return hasChanges;
            if (null == changesStatus)
                return hasChanges;

            string strLBProjId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
            string strLocalId = localId.ToString();

            var assocRepo = Engine.GetAssociationsRepository(strLBProjId);
            if (null != assocRepo)
            {
                IEnumerable<Association> assocs = null;
                if (!string.IsNullOrEmpty(strLocalId))
                {
                    assocs = assocRepo.FindByLocalId(strLocalId);
                }
                if (assocs != null)
                {
                    // A set, so when several associations of this element lead to the same
                    // external id, that id is acknowledged only once.
                    HashSet<string> setExtIds = new HashSet<string>();
                    foreach (Association assoc in assocs)
                    {
                        if (changesStatus.ReferenceId == assoc.ReferenceId)
                        {
                            setExtIds.Add(assoc.ExternalId);
                        }
                    }

                    // go through all of them 
                    if (setExtIds.Count > 0)
                    {
                        // see if we have anything to comit
                        using (Transaction transStorageUpdate = new Transaction(doc, Resources.String_AcknowledgeChange))
                        {
                            // The Revit transaction is opened before the unit of work, and the
                            // unit of work is committed before the transaction. Both are opened
                            // only when there is at least one external id to acknowledge.
                            transStorageUpdate.Start();
                            using (var uow = new LightboxCoreImpl.UnitOfWork.UnitOfWork(strLBProjId, RevitRepoStorageHelper.Instance))
                            {
                                foreach (var extId in setExtIds)
                                {
                                    hasChanges = true;
                                    Engine.ChangesTracker.AcknowledgeObjectChanges(strLBProjId, changesStatus.ReferenceId, extId);
                                }
                                uow.Commit();
                                transStorageUpdate.Commit();
                            }
                        }
                    }
                }
            }

            return hasChanges;
        }

        /// <summary>
        /// Runs in this order: report "Apply" to Revit, run the rules for this element against the
        /// changes, run Dynamo scripts if a UI proxy is attached, then acknowledge. Does nothing
        /// when doc or changes is null.
        /// </summary>
        public void ExecuteRulesOnChangesForRvtElement(Document doc, ElementId elemId, ChangesStatus changes)
        {
            if (doc != null && changes != null)
            {
                Autodesk.Revit.DB.LightboxClientManager.GetInstance().ChangesRequestForElementExecuted(doc, elemId, "Apply");
                RulesEngine.ExecuteRulesPerLocalElementPerExternalReferenceChanges(doc, elemId, changes);
                UIProxyAssocs?.ExecuteDynamoScripts(doc, elemId);
                AcknowledgeChangesPerLocalElementPerExternalReference(doc, elemId, changes);
            }
        }

        /// <summary>
        /// Same as the apply path but without rules or scripts: it reports "Ignore" and then
        /// acknowledges the same changes.
        /// </summary>
        public void IgnoreChangesForRvtElement(Document doc, ElementId elemId, ChangesStatus changes)
        {
            if (doc != null && changes != null)
            {
                Autodesk.Revit.DB.LightboxClientManager.GetInstance().ChangesRequestForElementExecuted(doc, elemId, "Ignore");
                AcknowledgeChangesPerLocalElementPerExternalReference(doc, elemId, changes);
            }
        }
        #endregion//Methods
    }
}
