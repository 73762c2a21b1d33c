/*
 * Opens each model detached from its central file, optionally removes views, sheets and unused
 * elements, then saves, closes and deletes backup files. Meanwhile a failures-processing handler
 * records every warning and error for each file. The constructor subscribes
 * revitDoc_failureProcessing to the application's FailuresProcessing event. The handler stores
 * messages in Errors under CurrentDocName, so openUpgradeSave creates that entry and sets the name
 * before opening a document. The view-removal methods share getViewsOnSheets, which builds the set
 * of view ids to keep, and stopProcessingErrors removes the same handler instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Exceptions;

namespace eTransmitForRevitDB
{
    /// <summary>
    /// simulates failures processor, but gathers the events into a list to be returned back to the UI client
    /// </summary>
    public class eTransmitUpgradeOMatic 
    {
        #region Properties

        private Autodesk.Revit.ApplicationServices.Application m_revitApp;
        /// <summary>
        /// Maps the user-visible path of each processed file to the failures recorded for it.
        /// openUpgradeSave replaces the entry with an empty set every time it runs for that path.
        /// </summary>
        private Dictionary<string, HashSet<FailureStorage>> m_errors;
        /// <summary>
        /// Key under which the failure handler files messages; it must match an existing key in
        /// m_errors.
        /// </summary>
        private string m_currentDocName;
        /// <summary>
        /// Kept so that stopProcessingErrors can remove exactly the delegate the constructor added.
        /// </summary>
        private EventHandler<Autodesk.Revit.DB.Events.FailuresProcessingEventArgs> m_handler;
        #endregion

        #region Constructors

        /// <summary>
        /// sets up ability to manage upgrade across detached files
        /// </summary>
        /// <param name="revitApp"></param>
        public eTransmitUpgradeOMatic(Autodesk.Revit.ApplicationServices.Application revitApp)
        {
            m_revitApp = revitApp;
            m_handler = revitDoc_failureProcessing;
            // From here on, failures raised in the application reach the handler until
            // stopProcessingErrors is called.
            m_revitApp.FailuresProcessing += m_handler;
            m_errors = new Dictionary<string, HashSet<FailureStorage>>();
        }
        #endregion
        #region Accessors

        /// <summary>
        /// errors processed during Upgrade
        /// </summary>
        public Dictionary<string, HashSet<FailureStorage>> Errors
        {
            get
            {
                return m_errors;
            }
        }

        /// <summary>
        /// Set by openUpgradeSave before each open. If it names a path with no entry in Errors, the
        /// handler's lookup throws, and the failure is only journaled.
        /// </summary>
        public string CurrentDocName
        {
            get
            {
                return m_currentDocName;
            }
            set
            {
                m_currentDocName = value;
            }
        }

        #endregion

        /// <summary>
        /// Runs the whole per-file pipeline in a fixed order: transmission data, open, type-based
        /// view deletion, deletion of views not on sheets, sheet deletion, fallback drafting view,
        /// purge, save, close and rename, backup cleanup. A failure to open, close or delete
        /// backups returns at once. Otherwise the result comes from the last of
        /// deleteViewsNotOnSheet, deleteSheets and purgeUnused that ran, replaced by a save failure
        /// if one occurs.
        /// </summary>
        public UpgradeFailureType openUpgradeSave(ModelPath path, TransmissionOptions options)
        {        
            string fileName = ModelPathUtils.ConvertModelPathToUserVisiblePath(path);
            try
            {
                // The transmission data is edited on disk before the model is opened. Any
                // exception in this block is journaled, and the method still goes on to open the
                // file.
                TransmissionData tData = TransmissionData.ReadTransmissionData(path);
                if (tData != null)
                {
                    // file references: reset the desired reference data of links and images
                    ICollection<ElementId> externalFileIds = tData.GetAllExternalFileReferenceIds();
                    foreach (ElementId refId in externalFileIds)
                    {
                        ExternalFileReference extFileRef = tData.GetDesiredReferenceData(refId);
                        ExternalFileReferenceType referenceType = extFileRef.ExternalFileReferenceType;
                        // Only Revit links, CAD links and raster images are rewritten. Each keeps
                        // its own path and path type and gets false as the final argument.
                        if ((referenceType == ExternalFileReferenceType.RevitLink)
                            || (referenceType == ExternalFileReferenceType.CADLink)
                            || (referenceType == ExternalFileReferenceType.RasterImage))
                        {
                        tData.SetDesiredReferenceData(refId, extFileRef.GetPath(), extFileRef.PathType, false);
                        }
                    }
                    // Flag the transmission data as transmitted.
                    tData.IsTransmitted = true;

                    // Write the transmission data back to the model
                    TransmissionData.WriteTransmissionData(path, tData);
                }
            }
            catch (Exception e1)
            {
                m_revitApp.WriteJournalComment("eTransmit - can't get BasicFileInfo for document " + fileName + ". Unknown problem. Extended message follows: " + e1.Message, true);
            }

            // Created before the open so that the handler finds a fresh set for failures raised
            // while opening. A rerun for the same path discards the earlier entries.
            m_errors[fileName] = new HashSet<FailureStorage>();

            // open the doc
            CurrentDocName = fileName;
            Document doc = null;
            try
            {
                OpenOptions oOpt = new OpenOptions();
                // The document is always detached from its central model. Worksets are preserved
                // unless RemoveWorksets is set, in which case they are discarded.
                oOpt.DetachFromCentralOption = DetachFromCentralOption.DetachAndPreserveWorksets;
                if (options.RemoveWorksets)
                {
                    oOpt.DetachFromCentralOption = DetachFromCentralOption.DetachAndDiscardWorksets;
                }
                // The open runs inside the scope object returned by DisableSeekIndicesScope, which
                // is disposed as soon as OpenDocumentFile returns or throws.
                using (AArchiveUtility.DisableSeekIndicesScope())
                {
                    doc = m_revitApp.OpenDocumentFile(path, oOpt);
                }
            }
            catch(Autodesk.Revit.Exceptions.ApplicationException e1)
            {
                m_revitApp.WriteJournalComment("eTransmit - unable to open document " + fileName + " for upgrade. Extended message follows: " + e1.Message, true);
                return UpgradeFailureType.UnableToOpenDocument;
            }
            // A null document with no exception is treated the same as a failed open.
            if (doc == null)
            {
                return UpgradeFailureType.UnableToOpenDocument;
            }

            UpgradeFailureType retVal = UpgradeFailureType.UpgradeSucceeded;

            // retVal does not take this call's result. keepSheets is the inverse of DeleteSheets,
            // so views on sheets are spared only when the sheets themselves are kept.
            if (options.SheetOptions == SheetOptions.SelectTypes)
            {
                deleteCertainTypesOfView(doc, options.CustomizedViewTypes.getExcludedviews(), !options.DeleteSheets);
            }
            // Apply delete sheet options
            if (options.SheetOptions == SheetOptions.OnlyViewsOnSheets)
            {
                retVal = deleteViewsNotOnSheet(doc);
            }
            if (options.DeleteSheets)
            {
                retVal = deleteSheets(doc);
            }

            // check to see if it has any views, if not add a drafting view
            if (!this.checkIfHasUserViews(doc))
            {
                this.addDraftingViewToDocument(doc);
            }

            // If we need to purge
            if (options.PurgeUnused)
            {
                retVal = purgeUnused(doc);
            }

            // must use temporary (or even unique) name and then replace
            bool haveSeekIndicies = AArchiveUtility.IsSeekIndiciesEnabled();
            // Example: with seek indices enabled, C:\p\A.rvt is saved as C:\p\A_temp.rvt and later
            // moved back over A.rvt. With them disabled, the document is saved over its own path.
            string saveFileName = (haveSeekIndicies) ? fileName.Replace(".rvt", "_temp.rvt") : fileName;

            // Save it
            bool saved = false;
            try
            {
                SaveAsOptions options2 = new SaveAsOptions();
                // Overwrite is needed because saveFileName can be the path of the file that is
                // already open. Workshared documents are saved as a new central model.
                options2.OverwriteExistingFile = true;

                if (doc.IsWorkshared)
                {
                    WorksharingSaveAsOptions wsOpt = new WorksharingSaveAsOptions();
                    wsOpt.SaveAsCentral = true;
                    options2.SetWorksharingOptions(wsOpt);
                }

                // A failed save is journaled and returned as UnableToSaveDocument; the code still
                // closes the file but leaves the original file in place.
                doc.SaveAs(saveFileName, options2);
                // Only set after SaveAs returns; the rename step after closing checks it.
                saved = true;
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException e1)
            {
                m_revitApp.WriteJournalComment("eTransmit - unable to save document " + fileName + " after upgrade. Extended message follows: " + e1.Message, true);
                retVal = UpgradeFailureType.UnableToSaveDocument;
            }
            catch (Exception e1)
            {
                m_revitApp.WriteJournalComment("eTransmit - unable to save document " + fileName + " after upgrade. Unexpected error occurred. Extended message follows: " + e1.Message, true);
                retVal = UpgradeFailureType.UnableToSaveDocument;
            }

            // close the doc
            try
            {
                doc.Close();
                // With seek indices on, the steps run in order: the original A.rvt is deleted,
                // then A_temp.0001.rvt is deleted, then A_temp.rvt is moved to A.rvt.
                if (haveSeekIndicies && saved)
                {
                    System.IO.File.Delete(fileName);
                    System.IO.File.Delete(saveFileName.Replace(".rvt", ".0001.rvt"));
                    System.IO.File.Move(saveFileName, fileName);
                }
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException e1)
            {
                m_revitApp.WriteJournalComment("eTransmit - unable to close document " + fileName + " after upgrade. Extended message follows: " + e1.Message, true);
                // A failed close or rename returns at once, so backup cleanup is skipped and
                // retVal is replaced.
                return UpgradeFailureType.UnableToCloseDocument;
            }
            catch (Exception e1)
            {
                m_revitApp.WriteJournalComment("eTransmit - unable to close document " + fileName + " after upgrade. Unexpected error occurred. Extended message follows: " + e1.Message, true);
                return UpgradeFailureType.UnableToCloseDocument;
            }

            // attempt to delete all the backup files
            string fileDirectory = System.IO.Path.GetDirectoryName(fileName);
            string fileBase = System.IO.Path.GetFileNameWithoutExtension(fileName);

            string fileBackupdDir = fileDirectory + "\\" + fileBase + "_backup";
            string fileBackup1 = fileDirectory + "\\" + fileBase + ".0001.rvt";
            string fileBackup2 = fileDirectory + "\\" + fileBase + ".0002.rvt";

            // delete directory
            if (System.IO.Directory.Exists(fileBackupdDir))
            {
                try
                {
                    System.IO.Directory.Delete(fileBackupdDir, true);
                }
                catch (Exception e1)
                {
                    m_revitApp.WriteJournalComment("eTransmit - unable to delete backups of " + fileName + " after upgrade. Unexpected error occurred. Extended message follows: " + e1.Message, true);
                    return UpgradeFailureType.UnableToDeleteBackups;
                }
            }
            if (System.IO.File.Exists(fileBackup1))
            {
                try
                {
                    System.IO.File.Delete(fileBackup1);
                }
                catch (Exception e1)
                {
                    m_revitApp.WriteJournalComment("eTransmit - unable to delete backups of " + fileName + " after upgrade. Unexpected error occurred. Extended message follows: " + e1.Message, true);
                    return UpgradeFailureType.UnableToDeleteBackups;
                }
            }
            if (System.IO.File.Exists(fileBackup2))
            {
                try
                {
                    System.IO.File.Delete(fileBackup2);
                }
                catch (Exception e1)
                {
                    m_revitApp.WriteJournalComment("eTransmit - unable to delete backups of " + fileName + " after upgrade. Unexpected error occurred. Extended message follows: " + e1.Message, true);
                    return UpgradeFailureType.UnableToDeleteBackups;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Repeats passes of GetUnusedElements, each deleting in its own committed transaction,
        /// because removing elements can leave others unused. RevitLinkType elements and ids that
        /// no longer resolve to an element are never deleted. The loop stops when a pass finds
        /// nothing, or the same count as the previous pass. Example: counts 10, 4, 4 delete 10
        /// elements, then 4, and stop on the third pass without deleting.
        /// </summary>
        public UpgradeFailureType purgeUnused(Document doc)
        {
            // we seem to need to do it multiple times to get everything
            try
            {
                int lastElemCount = 0;
                while (true)
                {
                    HashSet<ElementId> idsToDel = new HashSet<ElementId>();

                    ICollection<ElementId> unused = doc.GetUnusedElements(new HashSet<ElementId>());
                    foreach (ElementId id in unused)
                    {
                        Element elem = doc.GetElement(id);
                        if (elem != null)
                        {
                            if (!(elem is RevitLinkType))
                            {
                                idsToDel.Add(id);
                            }
                        }
                    }

                    if ((idsToDel.Count == lastElemCount) || (idsToDel.Count == 0))
                    {
                        break;
                    }
                    lastElemCount = idsToDel.Count;

                    using (Transaction purgeTransaction = new Transaction(doc, "etransmit purge unused"))
                    {
                        purgeTransaction.Start();
                        doc.Delete(idsToDel);
                        purgeTransaction.Commit();
                    }
                }
            }
            catch (Exception e1)
            {
                // Any exception stops purging; deletions committed by earlier passes remain.
                m_revitApp.WriteJournalComment("eTransmit - unable to purge unused " + doc.PathName + " after upgrade. Unexpected error occurred. Extended message follows: " + e1.Message, true);
                return UpgradeFailureType.UnableToPurgeUnused;
            }

            return UpgradeFailureType.UpgradeSucceeded;
        }


        /// <summary>
        /// Deletes every ViewSheet in one transaction. An exception before Commit leaves the
        /// transaction uncommitted and returns UnableToDeleteSheets.
        /// </summary>
        public UpgradeFailureType deleteSheets(Document doc)
        {
            try
            {
                FilteredElementCollector sheetCollector = new FilteredElementCollector(doc);
                ICollection<ElementId> sheetIds = sheetCollector.OfClass(typeof(ViewSheet)).ToElementIds();
                using (Transaction deleteViewTrans = new Transaction(doc, "delete sheets"))
                {
                    deleteViewTrans.Start();
                    doc.Delete(sheetIds);
                    deleteViewTrans.Commit();
                }
            }
            catch (Exception e1)
            {
                m_revitApp.WriteJournalComment("eTransmit - unable to delete sheets " + doc.PathName + " after upgrade. Unexpected error occurred. Extended message follows: " + e1.Message, true);
                return UpgradeFailureType.UnableToDeleteSheets;
            }

            return UpgradeFailureType.UpgradeSucceeded;
        }

        /// <summary>
        /// Returns the ids of views to keep, not only views placed on sheets. The set holds browser
        /// views and templates, sheets, schedules and panel schedules that have sheet instances,
        /// views placed in viewports, and the primary and dependency-parent views of those placed
        /// views. Viewports and panel schedule instances are collected once and scanned again for
        /// each view.
        /// </summary>
        public ICollection<ElementId> getViewsOnSheets(Document doc)
        {
            ICollection<ElementId> otherViewsToExport = new HashSet<ElementId>();
            FilteredElementCollector viewCollection = new FilteredElementCollector(doc);
            ICollection<Element> views = viewCollection.OfClass(typeof(View)).ToElements();
            
            viewCollection = new FilteredElementCollector(doc);
            ICollection<Element> viewPorts = viewCollection.OfClass(typeof(Viewport)).ToElements();
            
            viewCollection = new FilteredElementCollector(doc);
            ICollection<Element> panelSchedSheets = viewCollection.OfClass(typeof(PanelScheduleSheetInstance)).ToElements();
            
            foreach (View view in views)
            {
                if (view != null)
                {
                    // check to see if it is a template or a browser view and ignore them all
                    ElementId idToExclude = view.Id;
                    // Views already in the set are skipped, such as a schedule added earlier
                    // through a sheet instance.
                    if (!otherViewsToExport.Contains(idToExclude))
                    {
                        if (!isUserView(view))
                        {
                            otherViewsToExport.Add(idToExclude);
                            continue;
                        }
                        if (view.ViewType == ViewType.DrawingSheet)
                        {
                            otherViewsToExport.Add(idToExclude);
                            continue;
                        }

                        // and do special checks for schedulesheets and panelschedulesheets
                        if (view.ViewType == ViewType.Schedule)
                        {
                            bool foundOne = false;
                            // A schedule with no sheet instance in any segment falls through to
                            // the viewport check below.
                            ViewSchedule sched = view as ViewSchedule;
                            if (sched != null)
                            {
                                int segmentCount = sched.GetSegmentCount();
                                // start at -1 to include the main schedule
                                for (int segment = -1; segment < segmentCount; segment++)
                                {
                                    IList<ElementId> ids = sched.GetScheduleInstances(segment);
                                    foreach (ElementId id in ids)
                                    {
                                        ScheduleSheetInstance ssi = (ScheduleSheetInstance)doc.GetElement(id);
                                        if (ssi != null)
                                        {
                                            foundOne = true;
                                            // Each instance's ScheduleId is kept, and after the
                                            // loop so is this schedule's own id.
                                            otherViewsToExport.Add(ssi.ScheduleId);
                                        }
                                    }
                                }
                            }
                            if (foundOne)
                            {
                                otherViewsToExport.Add(idToExclude);
                                continue;
                            }
                        }
                        if (view.ViewType == ViewType.PanelSchedule)
                        {
                            bool foundOne = false;
                            foreach (Element elem in panelSchedSheets)
                            {
                                PanelScheduleSheetInstance ssi = (PanelScheduleSheetInstance)elem;
                                // A panel schedule is kept if any panel schedule sheet instance
                                // points back to it.
                                if (view.Id == ssi.ScheduleId)
                                {
                                    foundOne = true;
                                    otherViewsToExport.Add(idToExclude);
                                    break;
                                }
                            }
                            if (foundOne)
                            {
                                continue;
                            }
                        }

                        // only include views in viewports
                        bool isOnSheet = IsViewOnSheet(doc, view, viewPorts);
                        if (isOnSheet)
                        {
                            otherViewsToExport.Add(idToExclude);

                            // A placed dependent view brings its primary and parent views into the
                            // set, so they are not deleted along with unplaced views.
                            ElementId primaryViewId = view.GetPrimaryViewId();
                            if (primaryViewId != ElementId.InvalidElementId)
                            {
                                otherViewsToExport.Add(primaryViewId);
                            }

                            ElementId parentViewId = GetParentViewId(view);
                            if (parentViewId != null)
                            {
                                otherViewsToExport.Add(parentViewId);
                            }
                        }
                    }
                }
            }

            return otherViewsToExport;
        }

        /// <summary>
        /// Deletes every View whose id is not in the set from getViewsOnSheets, all in one
        /// transaction. Templates, browser views and sheets are in that set, so they survive.
        /// Example: a floor plan shown in a viewport is kept, while an unplaced section is deleted.
        /// </summary>
        public UpgradeFailureType deleteViewsNotOnSheet(Document doc)
        {
            try
            {
                using (Transaction deleteViewTrans = new Transaction(doc, "delete views on sheet"))
                {
                    deleteViewTrans.Start();
                    FilteredElementCollector viewCollection = new FilteredElementCollector(doc);
                    ICollection<Element> views = viewCollection.OfClass(typeof(View)).ToElements();
                    ICollection<ElementId> viewsOnSheets = getViewsOnSheets(doc);

                    ICollection<ElementId> viewsToDelete = new List<ElementId>();

                    foreach (View view in views)
                    {
                        ElementId idToExclude = view.Id;
                        if (!viewsOnSheets.Contains(idToExclude))
                        {
                            viewsToDelete.Add(idToExclude);
                        }
                    }
                    doc.Delete(viewsToDelete);
                    deleteViewTrans.Commit();
                }
            }
            catch (Exception e1)
            {
                m_revitApp.WriteJournalComment("eTransmit - unable to delete views not on sheets " + doc.PathName + " after upgrade. Unexpected error occurred. Extended message follows: " + e1.Message, true);
                return UpgradeFailureType.UnableToDeleteViewsNotOnSheets;
            }

            return UpgradeFailureType.UpgradeSucceeded;
        }
        /// <summary>
        /// Deletes user views whose ViewType is in viewTypeList; when keepSheets is true, views in
        /// the keep set from getViewsOnSheets are spared. Example: with list {Section} and
        /// keepSheets true, a section in a viewport stays and an unplaced section is deleted; with
        /// keepSheets false both are deleted. A failure is reported as
        /// UnableToDeleteViewsNotOnSheets.
        /// </summary>
        public UpgradeFailureType deleteCertainTypesOfView(Document doc, List<ViewType> viewTypeList, bool keepSheets)
        {
            try
            {
                using (Transaction deleteViewTrans = new Transaction(doc, "delete certain types of view"))
                {
                    deleteViewTrans.Start();
                    FilteredElementCollector viewCollection = new FilteredElementCollector(doc);
                    ICollection<Element> views = viewCollection.OfClass(typeof(View)).ToElements();      
                    ICollection<ElementId> viewsToDelete = new List<ElementId>();
                    ICollection<ElementId> viewsOnSheets = getViewsOnSheets(doc);

                    foreach (View view in views) {
                        if (isUserView(view) && viewTypeList.Contains(view.ViewType))
                        {
                            if (!keepSheets || (!viewsOnSheets.Contains(view.Id)))
                            {
                                viewsToDelete.Add(view.Id);
                            }
                        }
                    }
                    
                    doc.Delete(viewsToDelete);
                    deleteViewTrans.Commit();
                }
            }
            catch (Exception e1)
            {
                m_revitApp.WriteJournalComment("eTransmit - unable to delete certain types of views " + doc.PathName + " after upgrade. Unexpected error occurred. Extended message follows: " + e1.Message, true);
                return UpgradeFailureType.UnableToDeleteViewsNotOnSheets;
            }

            return UpgradeFailureType.UpgradeSucceeded;
        }

        public void stopProcessingErrors()
        {
            // Removal matches because the same stored delegate instance is used. After this,
            // failures are no longer recorded in Errors.
            m_revitApp.FailuresProcessing -= m_handler;
        }

        /// <summary>
        /// records all warnings and errors of the current document; deletes warnings and resolves failures that have resolutions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void revitDoc_failureProcessing(Object sender, Autodesk.Revit.DB.Events.FailuresProcessingEventArgs e)
        {
            // Every message is recorded before it is handled. Corruption and errors without
            // resolutions roll back the pending transaction, warnings are deleted, and resolvable
            // errors get their default resolution. ProceedWithCommit is requested only when at
            // least one failure was resolved and none caused a rollback; otherwise the processing
            // result is left unchanged.
            try
            {
                bool couldDeleteAllErrors = true;
                bool attemptedResolve = false;
                FailuresAccessor failuresAccesor = e.GetFailuresAccessor();
                String docName = this.CurrentDocName;
                // Throws when CurrentDocName has no entry in m_errors; the catch below then
                // journals it, and no failure is handled.
                HashSet<FailureStorage> myErrors = m_errors[docName];

                IList<FailureMessageAccessor> failList = failuresAccesor.GetFailureMessages();
                foreach (FailureMessageAccessor oneFail in failList)
                {
                    // FailureStorage does not override equality, so each message adds its own
                    // entry even if it matches another one.
                    myErrors.Add(new FailureStorage(oneFail, failuresAccesor.GetDocument()));
                    if (oneFail.GetSeverity() == FailureSeverity.DocumentCorruption)
                    {
                        couldDeleteAllErrors = false;
                        failuresAccesor.RollBackPendingTransaction();
                    }
                    else if (oneFail.GetSeverity() == FailureSeverity.Warning)
                    {
                        failuresAccesor.DeleteWarning(oneFail); 
                    }
                    else if (!oneFail.HasResolutions())
                    {
                        couldDeleteAllErrors = false;
                        failuresAccesor.RollBackPendingTransaction();
                    }
                    else
                    {
                        attemptedResolve = true;
                        failuresAccesor.ResolveFailure(oneFail);
                    }
                }
                // Example: one warning plus one resolvable error gives ProceedWithCommit, while a
                // single warning alone leaves the result unchanged because nothing was resolved.
                if (couldDeleteAllErrors && attemptedResolve)
                {
                    e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
                }
            }
            catch (Exception e1)
            {
                // Exceptions are journaled here and not rethrown to the event source.
                m_revitApp.WriteJournalComment("eTransmit - can't handle a warning or error. Extended message follows: " + e1.Message, true);
            }
        }


        /// <summary>
        /// Returns true at the first view that isUserView accepts, and false for a document holding
        /// only templates and browser views.
        /// </summary>
        private bool checkIfHasUserViews(Document doc)
        {
            FilteredElementCollector viewCollection = new FilteredElementCollector(doc);
            ICollection<Element> views = viewCollection.OfClass(typeof(View)).ToElements();
            foreach (View view in views)
            {
                if (isUserView(view))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds one drafting view holding a centered text note at the origin, using the default
        /// text note type and eTransmitResourceForDb.DraftingText, all in one committed
        /// transaction.
        /// </summary>
        private void addDraftingViewToDocument(Document doc)
        {
            // If no drafting ViewFamilyType exists, this is InvalidElementId and
            // ViewDrafting.Create receives it as is.
            ElementId viewTypeElemId = this.GetTypeForViewFamily(ViewFamily.Drafting, doc);
            using (Transaction viewAddTrans = new Transaction(doc, "add a draftview"))
            {
                viewAddTrans.Start();
                ViewDrafting newView = ViewDrafting.Create(doc, viewTypeElemId);
                TextNoteOptions txtNoteOpt = new TextNoteOptions();
                txtNoteOpt.HorizontalAlignment = HorizontalTextAlignment.Center;
                txtNoteOpt.TypeId = doc.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);
                TextNote.Create(doc, newView.Id, XYZ.Zero, eTransmitResourceForDb.DraftingText, txtNoteOpt);
                viewAddTrans.Commit();
            }
        }

        /// <summary>
        /// Returns the first ViewFamilyType of the requested family in collector order, or
        /// InvalidElementId when none matches.
        /// </summary>
        private ElementId GetTypeForViewFamily(ViewFamily viewFamily, Document doc)
        {
            FilteredElementCollector viewCollection = new FilteredElementCollector(doc);
            ICollection<Element> views = viewCollection.OfClass(typeof(ViewFamilyType)).ToElements();

            foreach (ViewFamilyType vft in views)
            {
                if (vft.ViewFamily == viewFamily)
                {
                    return vft.Id;
                }
            }
            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// Project browser views, system browser views and view templates are not user views; every
        /// other view is.
        /// </summary>
        private bool isUserView(View view)
        {
            if (view.ViewType == ViewType.ProjectBrowser)
            {
                return false;
            }
            if (view.ViewType == ViewType.SystemBrowser)
            {
                return false;
            }
            if (!view.IsTemplate)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the element id from the dependency-parent parameter. It returns InvalidElementId
        /// when the view is null or the parameter is missing or has no value.
        /// </summary>
        private ElementId GetParentViewId(View view)
        {
            if (view != null)
            {
                Parameter parameter = view.get_Parameter(BuiltInParameter.VIEW_DEPENDENCY_PARENT_VIEW);
                if (parameter != null && parameter.HasValue)
                {
                    ElementId elementId = parameter.AsElementId();
                    return elementId;
                }
            }
            return ElementId.InvalidElementId;
        }


        /// <summary>
        /// True when any viewport in allViewPorts shows this view. The caller collects the
        /// viewports once and passes them in, and a null view is never counted as on a sheet.
        /// </summary>
        private bool IsViewOnSheet(Document doc, View view, ICollection<Element> allViewPorts)
        {
            if (view == null)
            {
                return false;
            }

            ElementId idToExclude = view.Id;
            foreach (Element elem in allViewPorts)
            {
                Viewport port = (Viewport)elem;
                if (port.ViewId.Equals(idToExclude))
                {
                    return true;
                }
            }

            return false;
        }

    }
}
