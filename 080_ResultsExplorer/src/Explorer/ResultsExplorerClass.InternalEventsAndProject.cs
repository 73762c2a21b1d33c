/*
 * Handles the internal events that the timer pulls from its queues, and builds the project, model
 * and analysis dictionaries from Revit results packages. InternalTimer_Elapsed takes one event per
 * tick in priority order and runs its DoWork under syncInternalEventExecute. The handlers update
 * the DataCache_* entries and the dialog, and most of them call InternalEvent_SignalFinished when
 * they end. The isAnyDocumentOpened flag links the open, closing and close-all handlers. The
 * Project_* helpers fill DataModel, DataAnalysis and DataAnalysisParameters from ResultsAccess
 * packages and descriptors, either into a DialogDataProject or into the *ExtEvent fields.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ResultsManager;
using ResultsExplorer.Avf;
using ResultsExplorer.Resources;
using ResultsExplorer.Dialog;
using ResultsExplorer.Sdx;
using System.Timers;
using ResultsExplorer.Addin;
using System.Threading;
using ResultsExplorer.Forms;

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : AvfClient, IWin32Window, IDisposable
    {
        // ** Internal Events methods 
        protected virtual void InternalEvent_OnOpenedDocument(object args)
        {
            // Clearing isModelChanged and setting isAnyDocumentOpened here means a later close-all
            // event will not close the dialog unless a closing event runs in between.
            this.isModelChanged = false;
            this.isAnyDocumentOpened = true; // new flag for implementing delete grids on close document, due to remote events call faster

            // Sets the dialog status to true through Dialog_TryToInvoke, then signals that the
            // event is done.
            this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetStatus), true);
            this.InternalEvent_SignalFinished();
        }

        protected virtual void InternalEvent_Handle_OnChangedDocumentView(object args)
        {
            // The unboxing cast needs a KeyValuePair of document and view; any other argument type
            // throws here before the null checks run.
            KeyValuePair<Document, Autodesk.Revit.DB.View> selectedDocView = (KeyValuePair<Document, Autodesk.Revit.DB.View>)args;
            // A null document or a null view is reported through HandleError with its flag set to
            // true.
            if (selectedDocView.Key == null || selectedDocView.Value == null) { HandleError(Resources.Resources.Exception_DataNotConsistent, true); }
            // View changes are passed on only while the dialog is visible, so a hidden dialog
            // keeps its old document and view.
            if (Dialog_IsVisible())
            {
                this.Dialog_OnChangedDocumentView(selectedDocView.Key, selectedDocView.Value);
            }
        }


        protected virtual void InternalEvent_Handle_OnClosingDocument(string path)
        {
            try
            {
                // An empty path is reported and the method returns early; the finally block still
                // signals that the event is done.
                if (string.IsNullOrEmpty(path)) { HandleError(Resources.Resources.Exception_DataNotConsistent, true); return; }

                // The close-all handler reads this flag, so a closing event that runs after an
                // open leaves the flag false and lets that handler close the form.
                this.isAnyDocumentOpened = false; // new flag for implementing delete grids on close document, due to remote events call faster

                // All four cache removals use the path as the key, which matches the project id
                // that Project_GetNitrogenId builds from Document.PathName.
                DataCache_RemoveVerification(path);
                DataCache_RemoveProject(path);
                DataCache_RemoveAnalysisByViewInProject(path);
                DataCache_RemoveView(path);

                // The Revit document and view are dropped only when the closed path is the project
                // the dialog is showing; other projects keep their references.
                if ((Dialog_DataSet.Project != null) && (Dialog_DataSet.Project.Id.Equals(path)))
                {
                    this.RevitDocument = null;
                    this.RevitView = null;

                    // Only the assignment runs under syncDialogDataSet, and the null and id check
                    // above it runs outside the lock.
                    lock (this.syncDialogDataSet)
                    {
                        Dialog_DataSet.Project = null;
                    }
                }
            }
            finally
            {
                // The finally block signals completion even when a cache removal throws.
                InternalEvent_SignalFinished();
            }
        }
        protected virtual void InternalEvent_Handle_OnClosedAllDocuments(object args)
        {
            // The results form is closed only if no document was opened after the last closing
            // event, and the handler signals completion either way.
            if (!this.isAnyDocumentOpened) this.Dialog_TryToInvoke(new Action(this.Dialog_ResultsForm.Close));

            InternalEvent_SignalFinished();
        }
        protected virtual void InternalEvent_Handle_OnRemovedAnalysis(object args)
        {
            try
            {
                // The `as` cast gives null for any argument that is not a NitrogenId, and that
                // case is reported through HandleError.
                NitrogenId id = args as NitrogenId;
                if (id == null) { HandleError(Resources.Resources.Exception_DataNotConsistent, true); }
                // Any exception from the removal is swallowed by the empty catch, and the finally
                // block still signals completion.
                Project_UpdateDialogData_RemoveAnalysis_Handle(null, id);
            }
            catch (Exception ex)
            {
            }
            finally { InternalEvent_SignalFinished(); }
        }
        protected virtual void InternalEvent_Handle_OnCalculatedAnalysis(object args)
        {
            try
            {
                NitrogenId id = args as NitrogenId;
                // Same pattern as the removed-analysis handler: the argument is cast and checked,
                // the update runs, exceptions are swallowed and completion is always signalled.
                if (id == null) { HandleError(Resources.Resources.Exception_DataNotConsistent, true); }
                Project_UpdateDialogData_AddAnalysis_Handle(id);
            }
            catch { }
            finally { InternalEvent_SignalFinished(); }
        }
        protected virtual void InternalEvent_Handle_OnModifiedAnalysis(object args)
        {
            try
            {
                NitrogenId id = args as NitrogenId;
                // A non-NitrogenId argument is reported, and every exception from the modify
                // update is caught before completion is signalled.
                if (id == null) { HandleError(Resources.Resources.Exception_DataNotConsistent, true); }
                Project_UpdateDialogData_ModifiedAnalysis_Handle(id);
            }
            catch { }
            finally { InternalEvent_SignalFinished(); }
        }

        protected virtual void InternalEvent_Handle_OnApplyClicked(object args)
        {
            // Status is set to true when there is no project or the project is not valid, and the
            // analysis status is cleared before the visualizer applies. This handler does not call
            // InternalEvent_SignalFinished.
            this.isModelChanged = false;
            this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetStatus), Dialog_DataSet.Project == null || !Dialog_DataSet.Project.IsValid());
            this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetStatusAnalysis), false);

            this.Visualizer_Apply();
        }


        protected virtual void InternalEvent_Handle_OnResultsManagerClicked(object args)
        {
            // Same status reset as the apply handler, and then the results manager is started
            // through the external event.
            this.isModelChanged = false;
            this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetStatus), Dialog_DataSet.Project == null || !Dialog_DataSet.Project.IsValid());
            this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetStatusAnalysis), false);

            this.ResultsManager_Execution();
        }

        /// <summary>
        /// Runs on each timer tick and takes at most one event. The timer is stopped first so that
        /// ticks do not overlap while DoWork runs, and it is always restarted in the finally block.
        /// </summary>
        private void InternalTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            bool workStart = false;
            try
            {
                this.QueueTimer.Stop();

                InternalEvent currentEvent = null;

                // The event is chosen in this order: the critical slot, then the changed-view
                // slot, then the high-priority queue, then the low-priority queue. For example, if
                // only the view slot and both queues hold events, this tick runs the view event
                // and the queued ones wait for later ticks.
                lock (this.syncInternalEvent)
                {
                    if (this.eventCritical != null)
                    {
                        currentEvent = this.eventCritical;
                        this.eventCritical = null;
                    }                    
                    else if (this.eventChangedView != null)
                    {
                        currentEvent = this.eventChangedView;
                        this.eventChangedView = null;
                    }
                    else if (!this.eventHighPriorityQueue.IsNullOrEmpty())
                    {
                        currentEvent = this.eventHighPriorityQueue.Dequeue();
                    }
                    else if ((currentEvent == null) && !this.eventLowPriorityQueue.IsNullOrEmpty())
                    {
                        currentEvent = this.eventLowPriorityQueue.Dequeue();
                    }
                }

                // Choosing the event and running it use separate locks, so enqueuers that take
                // syncInternalEvent are not held up by a long DoWork.
                lock (this.syncInternalEventExecute)
                {
                    if (currentEvent != null && currentEvent.DoWork != null)
                    {
                        // The culture is forced on this timer thread before the handler runs.
                        StartUpApp.ForceCultureInfo();

                        // workStart records that the dialog was disabled and the wait cursor set,
                        // so that only in that case does the finally block restore them.
                        workStart = true;
                        this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetInteraction), false);
                        this.Dialog_TryToInvoke(new DelegateToSetCursor(this.Dialog_ResultsForm.SetCursor), Cursors.WaitCursor);

                        try
                        {
                            // If DoWork throws, the catch signals completion in its place, because
                            // a handler that fails before its own signal call never reaches it.
                            currentEvent.DoWork(currentEvent.Args);
                        }
                        catch
                        {
                            InternalEvent_SignalFinished();
                        }
                    }
                }
            }
            finally
            {
                if (workStart)
                {
                    this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetInteraction), true);
                    this.Dialog_TryToInvoke(new DelegateToSetCursor(this.Dialog_ResultsForm.SetCursor), Cursors.Default);
                }

                // The timer restarts after every tick, including ticks with no event and ticks
                // that throw.
                QueueTimer.Start();
            }
        }

        internal void ResultsManager_Execution()
        {
            // Without an external event nothing happens: the handler is not registered and no
            // action is raised.
            if (this.externalEvent != null)
            {
                this.ResultsManager_AddSelectedResultsHandler();

                // The action kind and the ResultsManager_Create callback are stored in fields
                // before Raise is called.
                externalAction = EActionExternal.OnExecuteManager;
                externalActionArgs = new ToHandleExternalAction(ResultsManager_Create);
                externalEvent.Raise();
            }
        }

        /// <summary>
        /// Change Created selected result workaround (ribbon comand module)
        /// </summary>
        internal void ResultsManager_AddSelectedResultsHandler()
        {
            // Removing and then adding keeps exactly one subscription however often this is
            // called, because removing a delegate that is not subscribed does nothing.
            Command.SelectedResults -= Command_SelectedResults;
            Command.SelectedResults += Command_SelectedResults;
        }

        private bool ResultsManager_Create(UIApplication app)
        {
            try
            {
                // The executor is created for the current Revit document. Exceptions are
                // swallowed, so success is read from Executor.Created afterwards, and completion
                // is signalled in both cases.
                ResultsManager.Executor.Create(this.RevitDocument);
            }
            catch (Exception) { }

            InternalEvent_SignalFinished();

            return ResultsManager.Executor.Created ? true : false;
        }

        private void ResultsManager_Run()
        {
            // Run gets the guid of the results that are active in the dialog, and it is called
            // only after a successful create.
            if (ResultsManager.Executor.Created)
            {
                ResultsManager.Executor.Instance.Run(Dialog_ResultsForm.GetActiveResultsGuid());
            }
        }

        /// <summary>
        /// Event Handle to select in the dialog the results chosen in the results manager.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>    
        private void Command_SelectedResults(object sender, ResultsManager.SelectedResultsEventArgs e)
        {
            // The selection runs on a background thread so that the event handler returns at once,
            // and the thread does not keep the process alive.
            ParameterizedThreadStart start = new ParameterizedThreadStart(DialogResultsFormSelectResults);
            Thread thread = new Thread(start);
            thread.IsBackground = true;
            thread.Start(e.SelectedResultsGuid);
        }
        private void DialogResultsFormSelectResults(object obj)
        {
            if (ResultsManager.Executor.Created)
            {
                ResultsManager.Executor.Instance.TotalEventsExecute("OnSelectedResults", () =>
                {
                    // obj is the boxed SelectedResultsGuid passed to Thread.Start, so the unboxing
                    // cast matches it.
                    Guid guid = (Guid)obj;
                    // The model name comes from the resolved package if one exists, otherwise from
                    // its descriptor, and it stays empty if neither is found.
                    var access = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
                    var package = access.GetResultsPackage(guid);
                    string modelName = string.Empty;
                    if (package != null)
                    {
                        modelName = package.ModelName;
                    }
                    else
                    {
                        ResultsPackageDescriptor desc = access.GetResultsPackageDescriptor(guid);
                        if (desc != null) modelName = desc.ModelName;
                    }

                    // Selecting in the form may fail, and that exception is swallowed.
                    try { Dialog_ResultsForm.SelectResults(modelName, guid); }
                    catch (Exception) { }
                }, null, true);
            }

        }
        //** Project  

        private SdxHeader Project_Header { get;  set; }

        private SdxStructure Project_Structure { get; set; }

        /// <summary>
        /// Returns false on every path. The error set for an empty id is replaced inside the try by
        /// the project-not-found message, so callers receive that message in both cases.
        /// </summary>
        protected static bool Project_GetNitrogenData_Handle(string id, out string error)
        {

            error = string.Empty;

            if (string.IsNullOrEmpty(id)) { error = Resources.Resources.PARSER_ERROR_ProjectIdIsNullOrEmpty; }

            try
            {
                error = ResultsExplorer.Resources.Resources.PARSER_ERROR_ProjectNotFound;
                return false;
            }
            catch
            {
                error = ResultsExplorer.Resources.Resources.PARSER_ERROR_DesktopClientNull;
                return false;
            }
        }

        protected static bool Project_UpdateDialogData_IsAnalysisOk(NitrogenId id)
        {
            // The id needs a non-null object, a project and a model. For example, Project "p" with
            // an empty Model gives false before CanReadSdx is called.
            if (!(id != null && !string.IsNullOrEmpty(id.Project) && !string.IsNullOrEmpty(id.Model)))
            {
                return false;
            }
            try
            {
                return CanReadSdx(id);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Builds three new dictionaries with the new model and analysis placed first and the
        /// existing entries copied after them. For example, DataModel {A:A} with model B becomes
        /// {B:B, A:A}. The new dictionaries are assigned only at the end, so an exception partway
        /// leaves the existing data as it was, and the method returns false.
        /// </summary>
        protected static bool Project_UpdateDialogData_UpdateProjectData(DialogDataProject dataProject, string project, string model, Guid analysis, string result)
        {
            try
            {
                // DataModel is created when it is null so the copy loop can read it, and this
                // change stays in place even if a later step fails.
                if (dataProject.DataModel == null) dataProject.DataModel = new Dictionary<string, string>();

                Dictionary<string, string> dataModel = new Dictionary<string, string>();

                dataModel.Add(model, model);
                foreach (var keyModel in dataProject.DataModel.Keys)
                {
                    if (!dataModel.Keys.Contains(keyModel))
                    {
                        dataModel.Add(keyModel, dataProject.DataModel[keyModel]);
                    }
                }
                Dictionary<string, Dictionary<Guid, string>> dataAnalysis = new Dictionary<string, Dictionary<Guid, string>>();
                dataAnalysis.Add(model, new Dictionary<Guid, string>());
                dataAnalysis[model].Add(analysis, result);
                foreach (var keyModel in dataProject.DataAnalysis.Keys)
                {
                    if (!dataAnalysis.Keys.Contains(keyModel))
                    {
                        dataAnalysis.Add(keyModel, new Dictionary<Guid, string>());
                    }
                    foreach (var keyAnalysis in dataProject.DataAnalysis[keyModel].Keys)
                    {
                        // If the new analysis guid already exists under the same model, Add throws
                        // ArgumentException and the whole update returns false.
                        dataAnalysis[keyModel].Add(keyAnalysis, dataProject.DataAnalysis[keyModel][keyAnalysis]);
                    }
                }
                Dictionary<Guid, DialogDataProject.AnalysisParameters> dataAnalysisParameters = new Dictionary<Guid, DialogDataProject.AnalysisParameters>();
                // The new analysis gets its default parameters first. An existing entry with the
                // same guid then makes the copy loop throw, and the method returns false.
                dataAnalysisParameters.Add(analysis, GetNitrogenAnalysisParameters(analysis));
                foreach (var key in dataProject.DataAnalysisParameters.Keys)
                {
                    dataAnalysisParameters.Add(key, dataProject.DataAnalysisParameters[key]);
                }
                dataProject.DataModel = dataModel;
                dataProject.DataAnalysis = dataAnalysis;
                dataProject.DataAnalysisParameters = dataAnalysisParameters;

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Checks the id, then updates the cached project and writes it back only when the update
        /// succeeds. If no project is cached for the id, nothing happens.
        /// </summary>
        protected static void Project_UpdateDialogData_AddAnalysis(NitrogenId id)
        {
            if (!Project_UpdateDialogData_IsAnalysisOk(id))
            {
                return;
            }
            var dataProject = DataCache_GetProject(id.Project);
            if (dataProject == null)
            {
                return;
            }
            if (Project_UpdateDialogData_UpdateProjectData(dataProject, id.Project, id.Model, id.AnalysisGuid, id.Result)) { DataCache_UpdateProject(id.Project, dataProject); }

        }
        /// <summary>
        /// Chooses how much to remove from the id. A project without a model drops the whole
        /// project cache. A model without an analysis drops that model. A model with an analysis
        /// drops that analysis, and then also the model or the project once it is left empty.
        /// </summary>
        protected static void Project_UpdateDialogData_RemoveAnalysis(NitrogenId id)
        {
            if (id == null || string.IsNullOrEmpty(id.Project)) { return; }
            if (string.IsNullOrEmpty(id.Model))
            {
                DataCache_RemoveProject(id.Project);
                DataCache_RemoveVerification(id.Project);
                DataCache_RemoveView(id.Project);
                return;
            }
            var dataProject = DataCache_GetProject(id.Project);
            // With no cached project, only the views tied to the analysis can be cleared, and that
            // happens only when the analysis guid is set.
            if (dataProject == null)
            {
                if (!id.AnalysisGuid.IsNullOrEmpty())
                {
                    DataCache_RemoveViewByAnalysis(id.Project, id.AnalysisGuid);
                }
                return;
            }
            if (id.AnalysisGuid.IsNullOrEmpty())
            {
                Project_UpdateDialogData_RemoveModel(dataProject, id.Model);
                // The cache is written back only while at least one model remains; when the count
                // is zero, no update call is made.
                if (dataProject.DataModel.Count > 0)
                {
                    DataCache_UpdateProject(id.Project, dataProject);
                }
                return;
            }
            Project_UpdateDialogData_RemoveAnalysis(dataProject, id.Model, id.AnalysisGuid);
            // Example: model M held only analysis G. Removing G leaves M with 0 analyses, so M is
            // removed too, and if M was the last model the project, verification and view caches
            // are dropped.
            if (dataProject.DataAnalysis.ContainsKey(id.Model) && dataProject.DataAnalysis[id.Model].Count == 0)
            {
                Project_UpdateDialogData_RemoveModel(dataProject, id.Model);
                if (dataProject.DataModel.Count == 0)
                {
                    DataCache_RemoveProject(id.Project);
                    // The verification entry is removed by dataProject.Id, while the project and
                    // view entries are removed by id.Project.
                    DataCache_RemoveVerification(dataProject.Id);
                    DataCache_RemoveView(id.Project);
                    return;
                }
                DataCache_UpdateProject(id.Project, dataProject);
                return;
            }
            DataCache_UpdateProject(id.Project, dataProject);
        }
        /// <summary>
        /// Removes each analysis of the model through the per-analysis method, which also clears
        /// the parameters, envelopes, load cases, units and views. The keys are copied with ToList
        /// first because removing entries while looping over the live key collection would throw.
        /// </summary>
        protected static void Project_UpdateDialogData_RemoveModel(DialogDataProject dataProject, string idModel)
        {
            // A null or invalid project, or an empty model id, makes this a no-op, and any
            // exception during removal is swallowed.
            if (dataProject == null || !dataProject.IsValid() || string.IsNullOrEmpty(idModel)) { return; }
            try
            {
                if (dataProject.DataAnalysis.ContainsKey(idModel))
                {
                    var listAnalysis = dataProject.DataAnalysis[idModel].Keys.ToList();
                    foreach (var idAnalysis in listAnalysis)
                    {
                        Project_UpdateDialogData_RemoveAnalysis(dataProject, idModel, idAnalysis);
                    }
                    dataProject.DataAnalysis.Remove(idModel);
                }
                if (dataProject.DataModel.Keys.Contains(idModel))
                {
                    dataProject.DataModel.Remove(idModel);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Removes the analysis guid from every per-analysis dictionary, checking each key first. A
        /// missing entry is skipped and any exception is swallowed.
        /// </summary>
        protected static void Project_UpdateDialogData_RemoveAnalysis(DialogDataProject dataProject, string idModel, Guid idAnalysis)
        {
            if (dataProject == null || !dataProject.IsValid() || string.IsNullOrEmpty(idModel) || idAnalysis.IsNullOrEmpty()) { return; }
            try
            {
                if (dataProject.DataAnalysis.ContainsKey(idModel) && dataProject.DataAnalysis[idModel].Keys.Contains(idAnalysis))
                {
                    dataProject.DataAnalysis[idModel].Remove(idAnalysis);
                }
                if (dataProject.DataAnalysisParameters.ContainsKey(idAnalysis))
                {
                    dataProject.DataAnalysisParameters.Remove(idAnalysis);
                }
                if (dataProject.DataEnvelope.ContainsKey(idAnalysis))
                {
                    dataProject.DataEnvelope.Remove(idAnalysis);
                }
                if (dataProject.DataLoadCase.ContainsKey(idAnalysis))
                {
                    dataProject.DataLoadCase.Remove(idAnalysis);
                }
                if (dataProject.DataUnits.ContainsKey(idAnalysis))
                {
                    dataProject.DataUnits.Remove(idAnalysis);
                }
                // The cached views for this analysis are dropped as well, using the project id.
                DataCache_RemoveViewByAnalysis(dataProject.Id, idAnalysis);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Retries reading the file length up to 5 times with a 250 ms sleep after each failure,
        /// which is 1250 ms at most. path is never assigned beyond empty, so the length check is
        /// skipped, the loop ends after one pass, and the method returns true with an empty path.
        /// </summary>
        protected static bool Project_GetFile(NitrogenId id, string fileName, out string path, out string error)
        {
            path = string.Empty;

            error = string.Empty;

            // An invalid id is the only case in which this method returns false.
            if (NitrogenId.IsNullOrEmpty(id))
            {
                error = Resources.Resources.PARSER_ERROR_IdNotValid;
                return false;
            }

            int NUM_RETRYS = 5;
            int num_retrys = 0;

            bool stopValidation = false;
            try
            {
                /// REMARK: To avoid bad deleted process, re-check with time sleep
                while (!stopValidation && num_retrys < NUM_RETRYS)
                {
                    // Each pass assumes success, and a failed length read sets this back to false
                    // so the loop runs again.
                    stopValidation = true;
                    try
                    {
                        if (!string.IsNullOrEmpty(path))
                        {
                            // Reading Length throws when the file cannot be accessed, and that is
                            // what triggers a retry.
                            var fileInfo = new System.IO.FileInfo(path);
                            var length = fileInfo.Length;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        num_retrys++;
                        Thread.Sleep(250);
                        stopValidation = false;
                    }
                }
            }
            catch
            {
                error = ResultsExplorer.Resources.Resources.PARSER_ERROR_DesktopClientNull;
            }
            // Returns true even after all retries fail, and also after the outer catch has set an
            // error.
            return true;
        }
        /// <summary>
        /// An empty guid gives null parameters. Any other guid gets an empty profile name and the
        /// dead-load case name from the resources.
        /// </summary>
        protected static DialogDataProject.AnalysisParameters GetNitrogenAnalysisParameters(Guid analysis)
        {
            if (analysis.IsNullOrEmpty()) { return null; }

            string profile = string.Empty;

            return new DialogDataProject.AnalysisParameters { ProfileName = profile, DeadLoadCaseName = Resources.Resources.AnalysisSelfWeightIgnore};
        }

        protected static bool CanReadSdx(NitrogenId id)
        {
            // Always true, so the analysis check depends only on the id fields.
            return true;
        }

        protected bool Project_GetNitrogenData(string id, out string error)
        {
            error = string.Empty;
            // Always returns false with an empty error.
            return false;
        }

        protected virtual bool Project_IsFromNitrogen(string id)
        {
            // Every id is treated as coming from Nitrogen.
            return true;
        }

        protected bool Project_GetNitrogenDataFromPath(string path, out string error)
        {
            // Always returns false with an empty error, whatever the path.
            error = string.Empty;
            return false;
        }

        protected bool Project_GetNitrogenId(Document doc, string path, out string id, out string error)
        {
            // The id is the document's PathName and the path argument is not used; a null document
            // throws here.
            id = doc.PathName;
            error = string.Empty;
            return true;
        }

        protected bool Project_GetNitrogenData(out DialogDataProject data)
        {
            data = new DialogDataProject();
            // Uses the current Revit document's PathName as the id and a fixed name, and leaves
            // the model and analysis data unset.
            data.Id = RevitDocument.PathName;
            data.Name = "Test project";
            return true;
        }

        protected bool Project_SetNitrogenModelDataVerified(Document docExtEvent)
        {
            // The dictionary is cleared first, so model names from an earlier document do not
            // remain. Names from packages and then descriptors are added once each, and the method
            // always returns true.
            this.DataModelExtEvent.Clear();

            ResultsAccess access = ResultsAccess.CreateResultsAccess(docExtEvent);
            foreach (ResultsPackage package in access.ResultsPackages)
            {
                if (!this.DataModelExtEvent.Keys.Contains(package.ModelName)) { this.DataModelExtEvent.Add(package.ModelName, package.ModelName); }
            }
            foreach (ResultsPackageDescriptor descriptor in access.ResultsDescriptors)
            {
                if (!this.DataModelExtEvent.Keys.Contains(descriptor.ModelName)) { this.DataModelExtEvent.Add(descriptor.ModelName, descriptor.ModelName); }
            }

            return true;
        }
        protected void VoidProject_SetNitrogenModelDataVerified()
        {
            // Same fill as Project_SetNitrogenModelDataVerified, but it reads from RevitDocument,
            // and the access object is created before the dictionary is cleared.
            ResultsAccess access = ResultsAccess.CreateResultsAccess(RevitDocument);

            this.DataModelExtEvent.Clear();

            foreach (ResultsPackage package in access.ResultsPackages)
            {
                if (!this.DataModelExtEvent.Keys.Contains(package.ModelName)) { this.DataModelExtEvent.Add(package.ModelName, package.ModelName); }
            }
            foreach (ResultsPackageDescriptor descriptor in access.ResultsDescriptors)
            {
                if (!this.DataModelExtEvent.Keys.Contains(descriptor.ModelName)) { this.DataModelExtEvent.Add(descriptor.ModelName, descriptor.ModelName); }
            }
        }
        protected bool Project_GetNitrogenModelDataVerifiedNEW(DialogDataProject data)
        {
            data.DataModel = new Dictionary<string, string>();
            // Copies the model names gathered by the external-event fill into a new dictionary,
            // taking a snapshot of the keys with ToList first.
            foreach (var modelKey in this.DataModelExtEvent.Keys.ToList())
            {
                data.DataModel.Add(modelKey, this.DataModelExtEvent[modelKey]);
            }

            return true;
        }

        /// <summary>
        /// Fills all three dictionaries from RevitDocument. Descriptors, sorted by their comparer,
        /// come before packages, sorted by theirs, so for each model the descriptor's entry comes
        /// first. The result is true only if at least one analysis was found.
        /// </summary>
        protected bool Project_GetNitrogenModelDataVerified(DialogDataProject data)
        {
            data.DataModel = new Dictionary<string, string>();

            ResultsAccess access = ResultsAccess.CreateResultsAccess(RevitDocument);
            List<ResultsPackageDescriptor> cantResolved = access.ResultsDescriptors.ToList();
            cantResolved.Sort(new CustomResultsPackageDescriptorComparer());
            foreach (ResultsPackageDescriptor descriptor in cantResolved)
            {
                if (!data.DataModel.Keys.Contains(descriptor.ModelName)) { data.DataModel.Add(descriptor.ModelName, descriptor.ModelName); }
            }
            List<ResultsPackage> resolved = access.ResultsPackages.ToList();
            resolved.Sort(new CustomResultsPackageComparer());
            foreach (ResultsPackage package in resolved)
            {
                if (!data.DataModel.Keys.Contains(package.ModelName)) { data.DataModel.Add(package.ModelName, package.ModelName); }
            }

            data.DataAnalysis = new Dictionary<string, Dictionary<Guid, string>>();
            foreach (ResultsPackageDescriptor descriptorCantResolved in cantResolved)
            {
                if (!data.DataAnalysis.Keys.Contains(descriptorCantResolved.ModelName))
                {
                    Dictionary<Guid, string> valueDescriptorCantResolved = new Dictionary<Guid, string>();
                    valueDescriptorCantResolved.Add(descriptorCantResolved.PackageGuid, descriptorCantResolved.AnalysisName);
                    data.DataAnalysis.Add(descriptorCantResolved.ModelName, valueDescriptorCantResolved);
                }
                else
                {
                    // A second analysis with the same PackageGuid under one model makes Add throw,
                    // and this method does not catch it.
                    data.DataAnalysis[descriptorCantResolved.ModelName].Add(descriptorCantResolved.PackageGuid, descriptorCantResolved.AnalysisName);
                }
            }

            foreach (ResultsPackage package in resolved)
            {
                if (!data.DataAnalysis.Keys.Contains(package.ModelName))
                {
                    Dictionary<Guid, string> valuePackage = new Dictionary<Guid, string>();
                    valuePackage.Add(package.GUID, package.AnalysisName);
                    data.DataAnalysis.Add(package.ModelName, valuePackage);
                }
                else
                {
                    data.DataAnalysis[package.ModelName].Add(package.GUID, package.AnalysisName);
                }
            }
        
            data.DataAnalysisParameters = new Dictionary<Guid, DialogDataProject.AnalysisParameters>();
            foreach (ResultsPackageDescriptor descriptorCantResolved in cantResolved)
            {
                DialogDataProject.AnalysisParameters analysisParameters = new DialogDataProject.AnalysisParameters
                {                  
                     AnalysisInfo = descriptorCantResolved.AnalysisInfo
                };                   
                
                // Parameters are keyed by guid alone, so a guid that appears as both a descriptor
                // and a package throws on the second Add.
                data.DataAnalysisParameters.Add(descriptorCantResolved.PackageGuid, analysisParameters);
            }

            foreach (ResultsPackage resolvedPackage in resolved)
            {
                DialogDataProject.AnalysisParameters analysisParameters = new DialogDataProject.AnalysisParameters
                {
                   AnalysisInfo = resolvedPackage.AnalysisInfo
                };
                data.DataAnalysisParameters.Add(resolvedPackage.GUID, analysisParameters);
            }

            // Example: a document with no descriptors and no packages leaves all three
            // dictionaries empty and returns false.
            return data.DataAnalysis.Count > 0;
        }

        protected void VoidProject_GetNitrogenModelDataVerified(DialogDataProject data)
        {
            // Fills only the model names, descriptors first and then packages, and leaves the
            // analysis and parameter data untouched.
            data.DataModel = new Dictionary<string, string>();

            ResultsAccess access = ResultsAccess.CreateResultsAccess(RevitDocument);

            foreach (ResultsPackageDescriptor descriptor in access.ResultsDescriptors)
            {
                if (!data.DataModel.Keys.Contains(descriptor.ModelName)) { data.DataModel.Add(descriptor.ModelName, descriptor.ModelName); }
            }
            foreach (ResultsPackage package in access.ResultsPackages)
            {
                if (!data.DataModel.Keys.Contains(package.ModelName)) { data.DataModel.Add(package.ModelName, package.ModelName); }
            }
        }

        public void SetRevitApplication(UIApplication app)
        {
            // Stores the UI application given by the caller in RevitAppExtEvent.
            this.RevitAppExtEvent = app;
        }


        protected bool Project_SetNitrogenAnalysisData(Document docExtEvent)
        {
            // Rebuilds the analysis map and the parameter map in the *ExtEvent fields from the
            // given document, descriptors first and then packages. A duplicate guid within one
            // model, or across the parameter map, makes Add throw before true is returned.
            this.DataAnalysisExtEvent.Clear();

            ResultsAccess access = ResultsAccess.CreateResultsAccess(docExtEvent);
            foreach (ResultsPackageDescriptor descriptor in access.ResultsDescriptors)
            {
                if (!this.DataAnalysisExtEvent.Keys.Contains(descriptor.ModelName))
                {
                    Dictionary<Guid, string> value = new Dictionary<Guid, string>();
                    value.Add(descriptor.PackageGuid, descriptor.AnalysisName);
                    this.DataAnalysisExtEvent.Add(descriptor.ModelName, value);
                }
                else
                {
                    this.DataAnalysisExtEvent[descriptor.ModelName].Add(descriptor.PackageGuid, descriptor.AnalysisName);
                }
            }
            foreach (ResultsPackage package in access.ResultsPackages)
            {
                if (!this.DataAnalysisExtEvent.Keys.Contains(package.ModelName))
                {
                    Dictionary<Guid, string> value = new Dictionary<Guid, string>();
                    value.Add(package.GUID, package.AnalysisName);
                    this.DataAnalysisExtEvent.Add(package.ModelName, value);
                }
                else
                {
                    this.DataAnalysisExtEvent[package.ModelName].Add(package.GUID, package.AnalysisName);
                }
            }
            // The parameters are cleared only after the analysis map is built, so an exception in
            // the first part leaves the old parameters in place.
            this.DataAnalysisParametersExtEvent.Clear();

            foreach (ResultsPackageDescriptor descriptor in access.ResultsDescriptors)
            {
                DialogDataProject.AnalysisParameters value = new DialogDataProject.AnalysisParameters
                {
                    AnalysisInfo = descriptor.AnalysisInfo                 
                };                
                this.DataAnalysisParametersExtEvent.Add(descriptor.PackageGuid, value);
            }

            foreach (ResultsPackage package in access.ResultsPackages)
            {
                DialogDataProject.AnalysisParameters value = new DialogDataProject.AnalysisParameters
                {
                    AnalysisInfo = package.AnalysisInfo
                };
               
                this.DataAnalysisParametersExtEvent.Add(package.GUID, value);
            }
            return true;
        }
    }
}
