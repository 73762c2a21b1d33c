/*
 * Updates external link data from Lightbox change queries along two paths.
 * CheckForChangesAndCommit is synchronous: when the link has associations it blocks on the query,
 * then commits the repository changes at once. The asynchronous path enqueues an
 * ExternalTypeUpdateData for each document under _queueLock, fills in its ChangesData when the
 * query returns, and leaves it queued. CommitPendingChangedData later takes the head entry only
 * once its changes are present, and updates the link and the repositories inside a journaled Revit
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Revit.DB;
using System.Linq;
using Autodesk.CoordinationModelDB;
using System.Threading.Tasks;
using LightboxCoreImpl.UnitOfWork;
using LightboxCore.Repository;
using LightboxCore;
using LightboxCore.Utilities;
using Autodesk.Revit.ApplicationServices;
using LightboxCoreImpl;
using LightboxCore.Model;
using AddInJournalClient;

namespace Autodesk.LightboxDB
{
    public sealed class LightboxProxyImpl : ILightboxProxy
    {

        #region Singleton
        /// <summary>
        /// Created lazily on first access to Instance.
        /// </summary>
        private static LightboxProxyImpl _instance = null;
        public static LightboxProxyImpl Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LightboxProxyImpl();
                }

                return _instance;
            }
        }
        #endregion Singleton

        /// <summary>
        /// Static lock that guards ExternalTypesToUpdate in AddUpdateData, AddChangesData and
        /// CommitPendingChangedData.
        /// </summary>
        private static readonly Object _queueLock = new Object();
        /// <summary>
        /// One FIFO queue per document, so entries are committed in the order they were enqueued.
        /// </summary>
        public Dictionary<Document, Queue<ExternalTypeUpdateData>> ExternalTypesToUpdate { get; private set; } = new Dictionary<Document, Queue<ExternalTypeUpdateData>>();
        /// <summary>
        /// Starts at -1 so that the first commit is numbered 0 in its journal description.
        /// </summary>
        private static int _taskNum = -1;


        private LightboxProxyImpl()
        {
        }

        /// <summary>
        /// Returns false for a null edt. When the link has no associations, ChangesData stays null,
        /// so CommitDataInternal writes nothing but still reports that calculation has finished.
        /// </summary>
        public bool CheckForChangesAndCommit(Document doc, ElementId handleTypeId, ExternalDataType edt)
        {
            if (edt == null)
                return false;

            ExternalTypeUpdateData newInstanceData = new ExternalTypeUpdateData(handleTypeId, edt);

            if (RevitAssociationsHelper.ExternalLinkHasAssociations(doc, edt))
            {
                int targetVer = edt.GetVersion();

                // The query runs on the thread pool, and Result blocks this caller until it
                // completes.
                Task<ChangeQueryResponse> changesResponseTask = Task.Run(async () =>
                {
                    ChangeQueryResponse retVal = await QueryChangesRequestHelper.Query(doc, edt, targetVer);
                    return retVal;
                });
                var changesResponse = changesResponseTask.Result;

                // A null response leaves both Changes and RepoChanges null, and CommitDataInternal
                // treats that as an empty change set.
                var data = new ChangesData { Changes = changesResponse?.Changes, RepoChanges = changesResponse?.RepoChanges };
                newInstanceData.ChangesData = data;
            }

            return CommitDataInternal(doc, newInstanceData);
        }

        #region Revit Method Version
        /// <summary>
        /// The entry is enqueued before the awaited query, so AddChangesData can find it by Guid
        /// once the query returns. While an entry still lacks ChangesData, every later entry in the
        /// same queue waits, because CommitPendingChangedData looks only at the head.
        /// </summary>
        public async Task CheckForChangesAsync(Document doc, ElementId handleTypeId, ExternalDataType edt)
        {
            if (edt == null)
                return;
            var newReqId = AddUpdateData(doc, handleTypeId, edt);

            int targetVer = edt.GetVersion();
            var changesResponse = await QueryChangesRequestHelper.Query(doc, edt, targetVer);
            var data = new ChangesData { Changes = changesResponse?.Changes, RepoChanges = changesResponse?.RepoChanges };
            AddChangesData(doc, newReqId, data);

            // we don't need to commit here as the Revit method will be called with the DataType result
        }


        /// <summary>
        /// Returns the new entry's Guid, which AddChangesData uses to find the entry again.
        /// </summary>
        private Guid AddUpdateData(Document doc, ElementId handleTypeId, ExternalDataType newData)
        {
            Guid taskReqId;
            lock (_queueLock)
            {
                var newDataType = new ExternalTypeUpdateData(handleTypeId, newData);
                taskReqId = newDataType.UniqueId;

                Queue<ExternalTypeUpdateData> dataToUpdate;
                if (ExternalTypesToUpdate.TryGetValue(doc, out dataToUpdate))
                {
                    dataToUpdate.Enqueue(newDataType);
                    ExternalTypesToUpdate[doc] = dataToUpdate;
                }
                else
                {
                    Queue<ExternalTypeUpdateData> newQueue = new Queue<ExternalTypeUpdateData>();
                    newQueue.Enqueue(newDataType);
                    ExternalTypesToUpdate.Add(doc, newQueue);
                }
            }

            return taskReqId;
        }

        /// <summary>
        /// Sets ChangesData only once. A second result for the same Guid, an entry with null Data,
        /// or an unknown document or Guid only posts a debug warning.
        /// </summary>
        private void AddChangesData(Document doc, Guid reqId, ChangesData newData)
        {
            lock (_queueLock)
            {

                Queue<ExternalTypeUpdateData> dataSourceForChanges;
                if (ExternalTypesToUpdate.TryGetValue(doc, out dataSourceForChanges))
                {
                    var dataToUpdate = dataSourceForChanges.Where(x => x.UniqueId == reqId).FirstOrDefault();
                    if (dataToUpdate != null && dataToUpdate.Data != null)
                    {
                        if (dataToUpdate.ChangesData == null)
                        {
                            dataToUpdate.ChangesData = newData;
                        }
                        else
                        {
                            // discard data as we already have it - can handle this in case there are multiple requests of the same identificator !!!
                            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Changes data already present ! Discard changes.", "Dana Whitfield", "2021/08/12", 164);
                        }
                    }
                    else
                    {
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Trying to add changes data without corresponding instance data !", "Dana Whitfield", "2021/08/12", 153);
                    }
                }
                else
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Trying to add changes data without corresponding instance data !", "Dana Whitfield", "2021/08/12", 170);
                }
            }
        }

        /// <summary>
        /// Commit the pending changes per external backing storage data (an committed instance can have more data corresponding to changes per regions)
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public ExternalTypeUpdateData CommitPendingChangedData(Document doc)
        {
            // Stays null, and is returned as null, when the document has no queue, the queue is
            // empty, or the head entry is not ready.
            ExternalTypeUpdateData updatedData = null;
            Queue<ExternalTypeUpdateData> dataToUpdate;
            // This lock covers the whole if statement, including the dequeue and the call to
            // JournalWriter.
            lock (_queueLock)
            if (Instance.ExternalTypesToUpdate.TryGetValue(doc, out dataToUpdate) && dataToUpdate.Count > 0)
            {
                // Peek rather than Dequeue, so a head entry that is not ready stays queued for a
                // later call.
                var instanceData = dataToUpdate.Peek();
                // here we need to be sure we don't commit in Revit environment when changes calculation has not yet been applied
                if (instanceData.ChangesData == null || instanceData.Data == null)
                {
                    return updatedData;
                }

                var instanceToCommit = dataToUpdate.Dequeue();
                if (instanceToCommit != null)
                {
                    // Example: the first commit moves _taskNum from -1 to 0, so its description
                    // ends with "taskNum = 0".
                    _taskNum += 1;
                    string strDesc = $"Lightbox: Commit Changes Data for DataTypeId = {instanceToCommit.ExternalTypeId?.ToString()}; taskNum = {_taskNum}";

                    // asynchronous call with re-sync
                    JournalWriter.WriteAsyncEvent(strDesc,
                        () =>
                        {
                            using (Transaction trans = new Transaction(doc, Properties.Resources.String_UpdateExternalData))
                            {
                                // set the external data as per LB result
                                trans.Start();
                                // The link is brought up to the entry's data first, and then its
                                // repository changes are committed, both within the same
                                // transaction.
                                bool success = ExternalDataTypeManager.EndUpdateLinkToLatestExternalData(doc, instanceToCommit.ExternalTypeId, instanceToCommit.Data);

                                // write commit in the Repos
                                success = CommitDataInternal(doc, instanceToCommit);
                                updatedData = instanceToCommit;

                                trans.Commit();
                            }
                        },
                        -1);
                }
            }
            return updatedData;
        }
        #endregion Revit Method Version

        /// <summary>
        /// Returns true only when a non-empty RepoChanges set was committed for a non-empty project
        /// id. An exception becomes false plus a debug warning that carries the exception's message
        /// and its inner message.
        /// </summary>
        private bool CommitDataInternal(Document doc, ExternalTypeUpdateData dataToUpdate)
        {
            bool success = false;
            string msg = "Cannot properly update the external links !";
            try
            {
                // commit only if it is not an empty changeset
                if (dataToUpdate != null && dataToUpdate.ChangesData?.RepoChanges?.Any() == true)
                {
                    string strProjId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                    if (!string.IsNullOrEmpty(strProjId))
                    {
                        success = RevitRepoStorageHelper.Instance.CommitChanges(strProjId, dataToUpdate.ChangesData.RepoChanges, true);
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
                StringBuilder strLog = new StringBuilder();
                strLog.AppendLine("Error on updating changes !");
                strLog.AppendLine(ex.Message);
                if (null != ex.InnerException)
                {
                    strLog.AppendLine(ex.InnerException.Message);
                }
                msg = strLog.ToString();
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(msg, "Dana Whitfield", "2021/07/26", 242);
            }
            // Called outside the try block, so it runs both after a commit and after a skipped or
            // failed one.
            LightboxClientManager.GetInstance().UIProxyAssocs.ChangesCalculationFinished(doc);
            return success;
        }

        //---------------------------------------------------------
        public class ExternalTypeUpdateData : IEquatable<ExternalTypeUpdateData>
        {
            public ExternalDataType Data { get; set; }
            /// <summary>
            /// The constructor replaces this default with a new Guid, so every entry gets its own
            /// id.
            /// </summary>
            public Guid UniqueId { get; set; } = Guid.Empty;
            public ElementId ExternalTypeId { get; set; } = ElementId.InvalidElementId;
            public ChangesData ChangesData { get; set; }

            public ExternalTypeUpdateData(ElementId handleTypeId, ExternalDataType newData)
            {
                ExternalTypeId = handleTypeId;
                Data = newData;
                UniqueId = Guid.NewGuid();
            }

            /// <summary>
            /// compares instance data
            /// </summary>
            /// <param name="other"></param>
            /// <returns></returns>
            public bool Equals(ExternalTypeUpdateData other)
            {
                // Equality depends on UniqueId alone, so two entries for the same link and data
                // are still distinct.
                return this.UniqueId == other.UniqueId;
            }
        }

    }
}
