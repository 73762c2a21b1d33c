using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;



using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;


namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for Results Builder dynamic updater
    /// </summary>
    class ResultsBuilderDynamicUpdater : IUpdater
    {
        // A dictionary of guids will record the provider results invalidation
        static Dictionary<Guid, bool> providersResultsInvalidation = new Dictionary<Guid, bool>();
        /// <summary>
        /// Static fields are shared by all instances; constructing another updater overwrites the
        /// id that earlier instances return.
        /// </summary>
        static AddInId appId;

        /// <summary>
        /// The updater id joins the add-in id with a fixed Guid. Changing that Guid makes Revit
        /// treat this as a different updater in existing documents.
        /// </summary>
        static UpdaterId updaterId;
        /// <summary>
        /// Was the resultsbuilderupdater constructor
        /// </summary>
        //The AddinId is used as input of UpdaterId.
        internal ResultsBuilderDynamicUpdater(AddInId id)
        {
            // Save the addin id
            appId = id;
            //create a new updaterId
            updaterId = new Autodesk.Revit.DB.UpdaterId(appId, new Guid("CEBA05A7-9806-4B08-B646-F91ABECE48D3"));
        }
        /// <summary>
        /// The operations would be performed when the dynamic updater is triggered 
        /// </summary>
        /// <param name="data">the updater data</param>
        public void Execute(UpdaterData data)
        {
            //get the revit document using updater data
            Document document = data.GetDocument();
            // Without a document there are no results to mark, so the update is skipped.
            if (document == null)
                return;
            //create a new instance of results access for used the api of ResultsBuilder 
            ResultsAccess resultsAccess = ResultsAccess.CreateResultsAccess(document);
            IList<ResultsPackage> packages = resultsAccess.ResultsPackages;

            //If the results builder need to update the results, the state of updater must be as follows
            ICollection<ElementId> addModifiedElementIds = data.GetAddedElementIds();
            ICollection<ElementId> deleteModifiedElementIds = data.GetDeletedElementIds();
            ICollection<ElementId> modifiedElementIds = data.GetModifiedElementIds();

            // A change made only of additions may be harmless to results; the flag is refined
            // below and then gates both package and descriptor invalidation.
            bool justAddedSome = addModifiedElementIds.Count > 0 && deleteModifiedElementIds.Count == 0 && modifiedElementIds.Count == 0;

            // If the results builder need to update the results, the state of updater must be as follows
            if (justAddedSome)
            //strictly it should be a check of the added elements to be hosted by the ResultsRepresentation
            //if the results plugin doesn't have this API, just check for elements that are not DataStorage to ignore the trivial cases like curtainwall grids, dimensions, isolated/error elements
            {
                // Added elements that are all DataStorage, or no longer resolvable, keep the
                // flag set. Any other added element clears it and invalidates results.
                foreach (ElementId elemId in data.GetAddedElementIds())
                {
                    Element elem = document.GetElement(elemId);
                    if (((elem != null) && !(elem is DataStorage)))
                    {
                        justAddedSome = false;
                        break;
                    }
                }
            }

            // Update the status need if resultsBuilder has related package
            if (packages.Count > 0)
            {
                List<Guid> outOfDatePackages = new List<Guid>();
                List<Guid> outOfDatePackagesWithInOriginalPackageList = new List<Guid>();

                // The same packages list drives every per-package decision in this pass.
                foreach (ResultsPackage package in packages)
                {
                    //Skip the modification result of elements if user cancelled the slope transform operation
                    if(ResultsBuilderApplication.theResultsBuilderApplication != null &&
                       ResultsBuilderApplication.skipModificationOfStatus.ContainsKey(package.dataStorageId))
                    {
                        // A package in skipModificationOfStatus is reported as changed, but its
                        // stored status is left alone, and the entry is used up so only one update
                        // is skipped.
                        outOfDatePackages.Add(package.GUID);
                        ResultsBuilderApplication.skipModificationOfStatus.Remove(package.dataStorageId);
                        continue;
                    }
                    
                        //if package's host has been changed
                        if (data.IsChangeTriggered(package.dataStorageId, Element.GetChangeTypeElementAddition()))
                        {
                            // A package whose own storage element was just added is collected
                            // here, but this list is never fired or applied in this method.
                            outOfDatePackagesWithInOriginalPackageList.Add(package.GUID);
                        }
                        else
                        {
                            //don't set the status of the package as FromOldVersion
                            if (!justAddedSome)
                            {
                                // The event is raised only for packages that were not already
                                // OutOfDate; the status is written again regardless.
                                if (package.GetResultsStatus() != ResultsStatus.OutOfDate)
                                    //Record the outofdate packages so that the owner can fire events
                                    outOfDatePackages.Add(package.GUID);
                                //set the ResultsStatus of packages to be outofdate
                                package.SetResultsStatus(ResultsStatus.OutOfDate);
                            }
                        }
                }
                //call the resultsAccess to fire results status changed event, if the results status of packages has been changed
                if (outOfDatePackages.Count > 0)
                    resultsAccess.FirePackagesStatusChanged(outOfDatePackages);
            }

            // Descriptors are invalidated under the same rule as packages: skipped only when the
            // change was purely trivial additions.
            if (!justAddedSome)
            // Update Decsriptors for related providers
            {
                // Get the descriptors form results access
                List<ResultsPackageDescriptor> descriptorsOld = new List<ResultsPackageDescriptor>(resultsAccess.ResultsDescriptors);

                // Collects only descriptors whose provider allows invalidation, so the event lists
                // just those.
                List<ResultsPackageDescriptor> descriptorsOutOfDate = new List<ResultsPackageDescriptor>();

                // Update the results status of descriptors
                foreach (ResultsPackageDescriptor rpd in descriptorsOld)
                {
                    // Check the provider RO status
                    bool bProviderResultsInvalidation = true;

                    //After change one element or transform model by revit API, 
                    //all descriptors should be set as out-of-date, 
                    //except the descriptor for the Analytical Model Provider, in which geometry will not be invalidated.
                    if (providersResultsInvalidation.ContainsKey(rpd.Provider.GUID))
                    {
                        // A provider's answer is cached by GUID for the whole session, so it is
                        // asked once even across documents.
                        bProviderResultsInvalidation = providersResultsInvalidation[rpd.Provider.GUID];
                    }
                    else
                    {
                        // A provider that throws or gives no clear answer is treated as
                        // invalidating, so its results are marked stale rather than kept.
                        try
                        {
                            // Only a boxed true exempts the provider. Null, false or any non-bool
                            // leave invalidation on.
                            object obj = rpd.Provider.Action(ProviderAction.ProviderResultsInvalidation, null);
                            if ((obj != null) && ((obj as bool?) == true))
                            {
                                bProviderResultsInvalidation = false;
                                providersResultsInvalidation.Add(rpd.Provider.GUID, false);
                            }
                            else
                                providersResultsInvalidation.Add(rpd.Provider.GUID, true);
                        }
                        catch
                        {
                            // A failed query is cached as true, so the provider is not asked again
                            // in this session.
                            providersResultsInvalidation.Add(rpd.Provider.GUID, true);
                        }
                    }

                    if (bProviderResultsInvalidation)
                    {
                        // Descriptor status is set in memory; DescriptorsChanged below is what
                        // tells listeners.
                        rpd.ResultsStatus = ResultsStatus.OutOfDate;
                        descriptorsOutOfDate.Add(rpd);
                    }
                }
                // Fire the descriptors changed event if the results status of descriptors has been changed
                if (descriptorsOutOfDate.Count > 0)
                    RemoteResultsAccess.DescriptorsChanged(document, descriptorsOutOfDate);

                // Only the local copy is cleared; resultsAccess.ResultsDescriptors is not
                // affected.
                descriptorsOld.Clear();
            }
        }

        /// <summary>
        /// Needed for UpdaterDescription.
        /// </summary>
        /// <returns>additional info</returns>
        public string GetAdditionalInformation()
        {
            return "JALRANIX ResultsBuilderDynamicUpdater";
        }
        /// <summary>
        /// Needed for UpdaterDescription.
        /// </summary>
        /// <returns>change priority</returns>
        public ChangePriority GetChangePriority()
        {
            // Priority is given as a raw enum value cast to ChangePriority.
            return (Autodesk.Revit.DB.ChangePriority)3;
        }
        /// <summary>
        /// Needed for UpdaterDescription.
        /// </summary>
        /// <returns> the UpdaterId</returns>
        public UpdaterId GetUpdaterId()
        {
            return updaterId;
        }
        /// <summary>
        /// Needed for UpdaterDescription.
        /// </summary>
        /// <returns> the Updater Name</returns>
        public string GetUpdaterName()
        {
            return "Results Builder Dynamic Updater";
        }

    }
}
