/*
 * Asks the Lightbox changes tracker what changed in a linked model and reports the outcome as a
 * QueryResult. Both Query overloads first resolve the document's Lightbox project id, the
 * references repository and the linked item's reference id, and only then call the tracker. A
 * missing repository or a negative reference id returns the response with its default Failed
 * result. The first overload reads change status inside a unit of work and also returns that
 * unit's repository changes. The second compares two explicit versions and maps each kind of
 * exception to a specific result code.
 */
using Autodesk.CoordinationModelDB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using LightboxCore;
using LightboxCore.Repository;
using LightboxCore.Services;
using LightboxCoreImpl;
using LightboxCoreImpl.UnitOfWork;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Autodesk.LightboxDB
{
    public class ChangesData
    {
        public LightboxCore.Model.ChangesStatus Changes { get; set; }
        public LightboxCoreImpl.UnitOfWork.ChangeSet RepoChanges { get; set; }
    }
    public class ChangeQueryResponse
    {
        public LightboxCore.Model.ChangesStatus Changes { get; set; }
        public LightboxCoreImpl.UnitOfWork.ChangeSet RepoChanges { get; set; }
        public LightboxCore.Model.Changes ChangesBetweenVersions { get; set; }
        /// <summary>
        /// Because this defaults to Failed, any path that returns early, or catches an exception
        /// without setting a code, reports failure.
        /// </summary>
        public QueryResult Result { get; set; } = Autodesk.CoordinationModelDB.QueryResult.Failed;
    }

    public class QueryChangesRequestHelper
    {
        public static async Task<ChangeQueryResponse> Query(Document doc, ExternalDataType inst, int targetVerToCompareWith)
        {
            var ret = new ChangeQueryResponse();

            // get type properties
            string lightboxProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
            IDictionary<string, string> properties = inst.GetPropertiesInformation();
            // If either key is absent, TryGetValue leaves the variable null, and that null is
            // passed on to FindReferenceId.
            properties.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString(), out var modelProjectId);
            properties.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ItemId.ToString(), out var modelItemId);

            IReferencesRepository _repo = Engine.GetReferencesRepository(lightboxProjectId);
            if (_repo != null)
            {
                int nRefId = _repo.FindReferenceId(modelProjectId, modelItemId);
                // A negative id means the reference is unknown; only ids of 0 or more reach the
                // tracker.
                if (nRefId > -1)
                {
                    using (var uow = new UnitOfWork(lightboxProjectId))
                    {
                        try
                        {
                            // The filter and the call both use the same project and reference ids,
                            // so only changes for objects associated with this reference are
                            // requested.
                            ret.Changes = await Engine.ChangesTracker.GetChangesStatusAsync(lightboxProjectId, nRefId, new LightboxCore.Model.ChangesForAssociatedObjectsFilter(lightboxProjectId, nRefId), targetVerToCompareWith);
                            ret.Result = QueryResult.Success;
                        }
                        catch (JobInProgressException ex)
                        {
                            //request failed because jobs for previous version are still running
                            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Changes are still processing. Please try again later." + Environment.NewLine + "Details:" + Environment.NewLine + ex.Message);
                        }
                        catch (Exception ex)
                        {
                            //any other reason
                            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Failed to get changes." + Environment.NewLine + "Details:" + Environment.NewLine + ex.Message);
                        }
                        // Commit runs after the try/catch whether the status query succeeded or
                        // not. Changes gathered by the unit of work are therefore committed and
                        // exposed through RepoChanges even when Result stays Failed.
                        uow.Commit();
                        ret.RepoChanges = uow.Changes;
                    }
                }
            }

            return ret;
        }

        public static async Task<ChangeQueryResponse> Query(Document rvtDoc, string cmProjectId, string cmItemId, string viewName, int cmReferenceVersion, int cmPreviousVersion)
        {
            var ret = new ChangeQueryResponse();

            // This is checked first so that an offline machine gets ConnectionIssue without any
            // repository or tracker call.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                // get lightbox project id
                string lightboxProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(rvtDoc);
                var repo = Engine.GetReferencesRepository(lightboxProjectId);
                if (repo != null)
                {
                    int nRefId = repo.FindReferenceId(cmProjectId, cmItemId);
                    if (nRefId > -1)
                    {
                        // The using declaration disposes the unit of work at the end of the
                        // enclosing block. This method never commits it and never sets
                        // RepoChanges.
                        using var uow = new UnitOfWork(lightboxProjectId);
                        try
                        {
                            // Only VersionNumber is set on each VersionInfo. The tracker receives
                            // the current version before the previous one, matching
                            // cmReferenceVersion and cmPreviousVersion.
                            var previous = new VersionInfo { VersionNumber = cmPreviousVersion };
                            var current = new VersionInfo { VersionNumber = cmReferenceVersion };                            
                                
                            ret.ChangesBetweenVersions = await Engine.ChangesTracker.GetChangesBetweenVersionsAsync(lightboxProjectId, nRefId, current, previous, viewName);
                            ret.Result = QueryResult.Success;
                        }
                        catch (JobFailedException e)
                        {
                            // A failure reason other than JobNotFound or InvalidVersion sets no
                            // code, so Result stays Failed.
                            if (e.Reason == JobFailedException.FailureReason.JobNotFound)
                            {
                                ret.Result = QueryResult.JobNotFound;
                            }
                            else if (e.Reason == JobFailedException.FailureReason.InvalidVersion)
                            {
                                //hack because LCM will fail when comparing the latest model version
                                if (e.Message.Contains(cmReferenceVersion.ToString()))
                                {
                                    ret.Result = QueryResult.ReferenceNotChanged;
                                }
                                else 
                                {
                                    ret.Result = QueryResult.InvalidVersion;
                                }
                            }
                        }
                        catch (JobInProgressException e)
                        {
                            ret.Result = QueryResult.StillProcessing;
                        }
                        catch (ApiRequestException e)
                        {
                            // 401 and 403 both map to NoAccess, and 404 maps to BadReference. Any
                            // other status code leaves Failed.
                            if (e.StatusCode == 401 || e.StatusCode == 403)
                            {
                                ret.Result = QueryResult.NoAccess;
                            }
                            else if (e.StatusCode == 404)
                            {
                                ret.Result = QueryResult.BadReference;
                            }
                            else if(e.StatusCode == 0)
                            {
                                if (!NetworkInterface.GetIsNetworkAvailable())
                                {
                                    ret.Result = QueryResult.ConnectionIssue;
                                }
                            }
                            else if (e.StatusCode == 402) { }
                        }
                        catch (Exception e)
                        {
                            e.Source = e.Source;
                            // The network is checked again so that a connection lost during the
                            // call reports ConnectionIssue. Any other unexpected exception is
                            // swallowed and leaves Failed.
                            if (!NetworkInterface.GetIsNetworkAvailable())
                            {
                                ret.Result = QueryResult.ConnectionIssue;
                            }
                        }
                    }
                }
            }
            else
            {
                ret.Result = QueryResult.ConnectionIssue;
            }
            return ret;
        }
    }
}
