namespace ResultsExplorer.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using ResultsExplorer.Avf;
    using Resources = ResultsExplorer.Resources.Resources;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using Autodesk.Revit.DB.ResultsBuilder;
    using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
    using Autodesk.Revit.DB.Structure;
    using Autodesk.Revit.UI;
    using Plane = Autodesk.Revit.DB.Plane;
    using ResultsExplorer.Dialog;
    using ResultsExplorer.Forms;
    using ResultsExplorer.Controls;
    using ResultsExplorer.Sdx;

    public partial class ResultsExplorerClass : AvfClient
    {
        #region dialog

        /// <summary>
        /// Event: Called from pop-up-dialog to present the data of a single 'View'.
        /// Read the 'View' from DataCache.
        /// If 'View'not found create and read the 'View' from the file system.
        /// Finally write the 'View' to DataCache.                    
        /// Event will signal with ExternalEvent-Handle when its finished.
        /// </summary>
        protected virtual void Dialog_OnShowView()
        {
            try
            {
                // Load 'View'  listed in Cache
                DialogDataView view;
                if (this.Dialog_ReadDataViewFromCache(this.Dialog_DataSet.Project, this.RevitView.UniqueId.ToString(), out view) == false)
                {
                    // Or read the 'View' from the file system
                    if (this.Project_GetDialogDataView(this.Dialog_DataSet.Project, this.Dialog_DataSet.View.SelectedModelId, this.Dialog_DataSet.View.SelectedAnalysisId, this.Dialog_DataSet.View.SelectedLoadCaseId, this.Dialog_DataSet.Project.DataLoadCase[this.Dialog_DataSet.View.SelectedAnalysisId][this.Dialog_DataSet.View.SelectedLoadCaseId], this.Dialog_DataSet.View.expandedAccordions, this.Dialog_DataSet.View.FilterRule, this.Dialog_DataSet.View.FilterSele, out view))
                    {
                        if (this.isDialogKeepSelectionForNewView)
                        {
                            // if Settings are set to KeepSelection then copy the view state to the new view 
                            this.Dialog_DataSet.View.CopyViewStateTo(view);
                        }
                    }
                }

                if (view != null)
                {
                    this.Dialog_DataSet.View = view;
                    this.Dialog_TryToInvoke(new Action(this.Dialog_ResultsForm.ShowProject));
                    this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetGridPanelVisible), true);
                }
            }
            catch (Exception e)
            {
                HandleException(e);
            }
            finally
            {
                this.InternalEvent_SignalFinished();
            }
        }

        /// <summary>
        /// Event: Called from pop-up-dialog to present the data of a Revit-Project.
        /// Load the Revit-Project with all analysis stored for Revit-Element-IDs and all results-relations bewteen reference-geometry and results-cloud-points.
        /// Read the 'Project' from DataCache.
        /// If 'Project'not found
        /// 1. Create rudimentary 'Project' by reading the result-names and result-types from the file system.
        /// 2. Start writing to 'Project'. First switch to Generic-Unit-Parameters. Read data set default unit from Revit-Project.Units. Solve for each Result-Type. One 'Unit' for all 'Analysis' and 'Loadcases'.
        /// 3. Start updating to 'Project'. First switch to Generic-Unit-Parameters. Read PhysicalData and update extrema data in 'Project'.
        /// Finally write the 'Project'-'View' to DataCache.
        /// </summary>
        protected virtual void Dialog_OnShowProject()
        {
            bool isDataRead = true;
            DialogDataProject project = null;
            DialogDataView view = null;
            try
            {
                // Clear Dialog_DataSet for update
                lock (this.syncDialogDataSet)
                {
                    this.Dialog_DataSet.Project = null;
                    this.Dialog_DataSet.View = null;
                }

                if (isDataRead = this.Dialog_ReadDataProjectFromCache(RevitDocument, RevitDocument.PathName, out project))
                {
                    if (GuidExtensions.IsNullOrEmpty(GuidFromResultsManger))
                    {
                        if (!this.Dialog_ReadDataViewFromCache(project, RevitView.UniqueId.ToString(), out view))
                        {
                            isDataRead = this.Project_GetDialogDataView(project, out view);
                        }
                    }
                    else
                    {
                        isDataRead = this.Project_GetDialogDataView(project, out view);
                    }
                }
                else
                {
                    // Load 'Project'  NOT listed in Cache
                    // Provide the Revit-Element Id values for  'Analysis' and 'Load case'
                    isDataRead = this.Dialog_ReadDataProjectVerified(this.RevitDocument.PathName, out project, out view);
                }

                if (isDataRead)
                {
                    lock (this.syncDialogDataSet)
                    {
                        this.Dialog_DataSet.Project = project;
                        DataCache_UpdateProject(project.Id, this.Dialog_DataSet.Project);
                        this.Dialog_DataSet.View = view;
                    }

                    this.Dialog_TryToInvoke(new Action(this.Dialog_ResultsForm.ShowProject));
                    this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetVerificationPanelVisible), false);
                    this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetGridPanelVisible), true);
                }
                else
                {
                    this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetStatus), true);
                }
            }
            catch (Exception e)
            {
                HandleException(e);
            }
            finally
            {
                this.InternalEvent_SignalFinished();
            }
        }
        #endregion //dialog

        /// <summary>
        /// Updates DialogDataSet.DialogDataProject.DataModel.
        /// Adds new models and get a list of models which are in DataModel but not in sdx file
        /// </summary>
        /// <param name="data">DialogDataSet.DialogDataProject containing DataModel</param>
        /// <param name="removedModels">List of models which are in DataModel but not in sdx file</param>
        /// <returns>bool value indicating success</returns>
        protected bool Dialog_GetNewModelFromResultsBuilderNEW(DialogDataProject data, out List<string> removedModels)
        {
            // Snapshot every cached model key before anything is added; the filter below reduces
            // it to the keys the event source no longer lists.
            removedModels = data.DataModel.Keys.ToList<string>();
            var keys = DataModelExtEvent.Keys.ToList<string>();
            foreach (string key in keys)
            {
                if (!data.DataModel.Keys.Contains(key))
                {
                    // Only missing keys are added, so an existing entry keeps its cached value
                    // even if the event source now maps it to something else.
                    data.DataModel.Add(key, DataModelExtEvent[key]);
                }
            }

            // Removal runs after the additions and only against the pre-existing keys, so a model
            // just added can never land in removedModels. The caller hands this list to the
            // analysis update, which drops those models' analyses.
            removedModels = removedModels.Where(val => !DataModelExtEvent.Keys.Contains(val)).ToList<string>();
            foreach (string m in removedModels)
            {
                data.DataModel.Remove(m);
            }

            return true;
        }

        /// <summary>
        /// Updates DialogDataSet.DialogDataProject.DataModel
        /// adds new models and get a list of models which are in DataModel but not in sdx file
        /// </summary>
        /// <param name="data">DialogDataSet.DialogDataProject containing DataModel</param>
        /// <param name="removedModels">List of models which are in DataModel but not in sdx file</param>
        /// <returns>bool value indicating success</returns>
        protected bool Dialog_GetNewModelFromResultsBuilder(DialogDataProject data, out List<string> removedModels)
        {
            // Update results builder to get actual results names
            var resPom = ResultsAccess.CreateResultsAccess(RevitDocument);
            // Collects every model name reported by either packages or descriptors; a model
            // present in only one of the two still counts as current.
            List<string> actualModels = new List<string>();

            // Starts as all cached model keys; after the scan only the ones no results package or
            // descriptor mentions remain. Example: cached {A, B}, results report {B, C} gives
            // DataModel {A, B, C} during the loop, then removedModels {A} and DataModel {B, C}.
            removedModels = data.DataModel.Keys.ToList<string>();

            foreach (var result in resPom.ResultsPackages)
            {
                if (!actualModels.Contains(result.ModelName))
                {
                    actualModels.Add(result.ModelName);
                }

                if (!data.DataModel.Keys.Contains(result.ModelName))
                {
                    // Models read from the results store are keyed and valued by the same model
                    // name.
                    data.DataModel.Add(result.ModelName, result.ModelName);
                }
            }

            foreach (var result in resPom.ResultsDescriptors)
            {
                if (!actualModels.Contains(result.ModelName))
                {
                    actualModels.Add(result.ModelName);
                }

                if (!data.DataModel.Keys.Contains(result.ModelName))
                {
                    data.DataModel.Add(result.ModelName, result.ModelName);
                }
            }

            removedModels = removedModels.Where(val => !actualModels.Contains(val)).ToList<string>();
            foreach (string m in removedModels)
            {
                data.DataModel.Remove(m);
            }

            return true;
        }

        /// <summary>
        /// Updates DialogDataSet.DialogDataProject.DataAnalysis
        /// </summary>
        /// <param name="data">DialogDataSet.DialogDataProject containing DataAnalysis</param>
        /// <param name="removedModels">List of analysis which are in DataAnalysis but not in sdx file</param>
        /// <returns>bool value indicating success</returns>
        protected bool Dialog_GetNewAnalysisFromResultsBuilderNEW(DialogDataProject data, List<string> removedModels)
        {
            // actualGuids gathers every analysis id still reported; removedGuids starts as every
            // cached analysis id and is filtered down to the stale ones.
            List<Guid> actualGuids = new List<Guid>();
            List<Guid> removedGuids = new List<Guid>();

            // Drop analyses of removed models first, so their ids are not collected below and are
            // not treated again as stale.
            foreach (string m in removedModels)
            {
                data.DataAnalysis.Remove(m);
            }

            foreach (string m in data.DataAnalysis.Keys)
            {
                removedGuids.AddRange(data.DataAnalysis[m].Keys);
            }

            foreach (var model in DataAnalysisExtEvent.Keys.ToList<string>())
            {
                // A model already cached keeps its existing analysis dictionary unchanged; new
                // analyses under a known model are not merged here, only whole new models are
                // copied.
                if (!data.DataAnalysis.Keys.Contains(model))
                {
                    var dict = new Dictionary<Guid, string>();
                    foreach (var pair in DataAnalysisExtEvent[model].Keys.ToList<Guid>())
                    {
                        dict.Add(pair, DataAnalysisExtEvent[model][pair]);
                    }

                    data.DataAnalysis.Add(model, dict);
                }

                // Ids of every reported model count as current, including models whose cached
                // dictionary was kept, so their analyses are not removed below.
                actualGuids.AddRange(DataAnalysisExtEvent[model].Keys.ToList<Guid>());
            }

            removedGuids = removedGuids.Where(val => !actualGuids.Contains(val)).ToList<Guid>();
            foreach (Guid g in removedGuids)
            {
                // An analysis id may sit under more than one model, so every model dictionary is
                // scanned.
                foreach (string m in data.DataAnalysis.Keys)
                {
                    if (data.DataAnalysis[m].Keys.Contains(g))
                    {
                        data.DataAnalysis[m].Remove(g);
                    }
                }

                // Parameters are keyed by analysis id only, so they are dropped once per stale id
                // regardless of model.
                if (data.DataAnalysisParameters.Keys.Contains(g))
                {
                    data.DataAnalysisParameters.Remove(g);
                }
            }

            foreach (var pair in DataAnalysisParametersExtEvent.Keys.ToList<Guid>())
            {
                // Existing parameters are kept; only AnalysisInfo is copied for new ids, so any
                // other state in a cached AnalysisParameters survives the refresh.
                if (!data.DataAnalysisParameters.Keys.Contains(pair))
                {
                    var parameters = new ResultsExplorer.Dialog.DialogDataProject.AnalysisParameters();
                    parameters.AnalysisInfo = DataAnalysisParametersExtEvent[pair].AnalysisInfo;
                    data.DataAnalysisParameters.Add(pair, parameters);
                }
            }

            return true;
        }

        /// <summary>
        /// Updates DialogDataSet.DialogDataProject.DataAnalysis
        /// </summary>
        /// <param name="data">DialogDataSet.DialogDataProject containing DataAnalysis</param>
        /// <param name="removedModels">List of analysis which are in DataAnalysis but not in sdx file</param>
        /// <returns>bool value indicating success</returns>
        protected bool Dialog_GetNewAnalysisFromResultsBuilder(DialogDataProject data, List<string> removedModels)
        {
            // Reads current packages and descriptors from the document's remote results store;
            // both sources are merged into DataAnalysis below.
            RemoteResultsAccess resPom = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);

            List<Guid> actualGuids = new List<Guid>();
            List<Guid> removedGuids = new List<Guid>();

            foreach (string m in removedModels)
            {
                data.DataAnalysis.Remove(m);
            }

            foreach (string m in data.DataAnalysis.Keys)
            {
                removedGuids.AddRange(data.DataAnalysis[m].Keys);
            }

            // Packages and descriptors are merged the same way: new model gets a one-entry
            // dictionary, known model gets the id added only if absent, so an existing analysis
            // name is never overwritten.
            foreach (var result in resPom.ResultsPackages)
            {
                actualGuids.Add(result.GUID);
                if (!data.DataAnalysis.Keys.Contains(result.ModelName))
                {
                    Dictionary<Guid, string> dict = new Dictionary<Guid, string>();

                    dict.Add(result.GUID, result.AnalysisName);
                    data.DataAnalysis.Add(result.ModelName, dict);
                }
                else
                {
                    Dictionary<Guid, string> dict = data.DataAnalysis[result.ModelName];
                    if (!dict.Keys.Contains<Guid>(result.GUID))
                    {
                        dict.Add(result.GUID, result.AnalysisName);
                    }
                }
            }

            foreach (var result in resPom.ResultsDescriptors)
            {
                actualGuids.Add(result.PackageGuid);
                if (!data.DataAnalysis.Keys.Contains(result.ModelName))
                {
                    Dictionary<Guid, string> dict = new Dictionary<Guid, string>();

                    dict.Add(result.PackageGuid, result.AnalysisName);
                    data.DataAnalysis.Add(result.ModelName, dict);
                }
                else
                {
                    Dictionary<Guid, string> dict = data.DataAnalysis[result.ModelName];
                    if (!dict.Keys.Contains<Guid>(result.PackageGuid))
                    {
                        dict.Add(result.PackageGuid, result.AnalysisName);
                    }
                }
            }

            // Example: cached ids {g1, g2}, reported {g2, g3} leaves g1 to remove, and
            // DataAnalysis ends with g2 and g3.
            removedGuids = removedGuids.Where(val => !actualGuids.Contains(val)).ToList<Guid>();
            foreach (Guid g in removedGuids)
            {
                foreach (string m in data.DataAnalysis.Keys)
                {
                    if (data.DataAnalysis[m].Keys.Contains(g))
                    {
                        data.DataAnalysis[m].Remove(g);
                    }
                }

                // Remove on a missing key just returns false, so no ContainsKey check is needed
                // here.
                data.DataAnalysisParameters.Remove(g);
            }

            // Parameters are added after the stale pass so newly reported ids are never removed in
            // the same call.
            foreach (var result in resPom.ResultsPackages)
            {
                if (!data.DataAnalysisParameters.Keys.Contains(result.GUID))
                {
                    var parameters = new ResultsExplorer.Dialog.DialogDataProject.AnalysisParameters();
                    parameters.AnalysisInfo = result.AnalysisInfo;
                    data.DataAnalysisParameters.Add(result.GUID, parameters);
                }
            }

            foreach (var result in resPom.ResultsDescriptors)
            {
                if (!data.DataAnalysisParameters.Keys.Contains(result.PackageGuid))
                {
                    var parameters = new ResultsExplorer.Dialog.DialogDataProject.AnalysisParameters();
                    parameters.AnalysisInfo = result.AnalysisInfo;
                    data.DataAnalysisParameters.Add(result.PackageGuid, parameters);
                }
            }

            return true;
        }

        /// <summary>
        /// Called from dialog/Results-form to read the data of the 'Project'.
        /// </summary>
        /// <param name="doc">The Revit-Document.</param>
        /// <param name="path">The file path.</param>
        /// <param name="dataProject">The data project.</param>
        /// <returns>A bool value indicating success, dataProject will return the 'Project'.</returns>
        public virtual bool Dialog_ReadDataProjectFromCache(Document doc, string path, out DialogDataProject dataProject)
        {
            dataProject = null;

            try
            {
                string id, substId;
                // Without a project id nothing can be looked up in the cache, so this counts as a
                // cache miss and the caller falls back to full verification.
                if (this.Project_GetNitrogenId(doc, path, out id, out substId) == false)
                {
                    return false;
                }

                // Load 'Loadcase+Modifier'-data from data-cache
                dataProject = DataCache_GetProject(id);
                if (dataProject != null)
                {
                    //first get new models and analysis
                    List<string> removedModels = new List<string>();
                    this.Dialog_GetNewModelFromResultsBuilder(dataProject, out removedModels);
                    // Must run after the model update because it takes the removed models list
                    // produced there.
                    this.Dialog_GetNewAnalysisFromResultsBuilder(dataProject, removedModels);

                    // reset unit defaults, so new storage-document can be created with the correct default-units and default style
                    this.Dialog_SetResultsDataStyle(dataProject);
                    this.Dialog_SetResultsDataUnits_DefaultUnits(dataProject);
                    return true;
                }

                // Only reached when the cache had no project, so this always returns false.
                return dataProject != null;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return false;
            }
        }

        /// <summary>
        /// Reads the data of the 'View'.
        /// </summary>
        /// <param name="dataProject">The data project.</param>
        /// <param name="idView">The id of the view.</param>
        /// <param name="dataView">The data view.</param>
        /// <returns>A bool value indicating success, dataView will return the 'View'.</returns>
        public virtual bool Dialog_ReadDataViewFromCache(DialogDataProject dataProject, string idView, out DialogDataView dataView)
        {
            dataView = null;
            try
            {
                lock (this.syncDialogDataSet)
                {
                    dataView = DataCache_GetView(dataProject.Id, idView);
                    // A cached view is discarded when its model or analysis no longer exists in
                    // the project, so a stale selection is never restored; the method then returns
                    // false and callers build a fresh view.
                    if ((dataView == null) || !dataProject.DataAnalysis.Keys.Contains(dataView.SelectedModelId) || !dataProject.DataAnalysis[dataView.SelectedModelId].Keys.Contains(dataView.SelectedAnalysisId))
                    {
                        DataCache_RemoveView(dataProject.Id, idView);
                    }
                    else
                    {
                        // The header is only switched when none is loaded, it is invalid, or it
                        // belongs to another analysis; otherwise the loaded header is reused.
                        if ((this.Project_Header == null) || !this.Project_Header.IsValid() || !this.Project_Header.CurrentPackageName.Equals(dataView.SelectedAnalysisId))
                        {
                            // Switch to .sdx-data listed in Cache
                            if (DataCacheSdxHeader.ContainsKey(dataView.SelectedAnalysisId))
                            {

                                // Before replacing a valid header that is not yet cached, store it
                                // so switching back later does not reread the file.
                                if (this.Project_Header != null && this.Project_Header.IsValid() && !DataCacheSdxHeader.ContainsKey(this.Project_Header.CurrentPackageName))
                                    DataCache_UpdateSdxHeader(this.Project_Header.CurrentPackageName, this.Project_Header);
                                this.Project_Header = DataCache_GetSdxHeader(dataView.SelectedAnalysisId);
                            }
                            else
                            {
                                // Or Switch to .sdx-data NOT listed in Cache, so read the .sdx-data from the file system
                                SdxHeader projHeader;
                                string error;
                                // On a read failure the header is left unchanged and the error is
                                // reported; the view itself stays in the cache.
                                if (this.GetSdxHeader(dataView.SelectedAnalysisId, out projHeader, out error) == false)
                                {
                                    HandleError(error);
                                    return false;
                                }

                                this.Project_Header = projHeader;
                                DataCache_UpdateSdxHeader(dataView.SelectedAnalysisId, projHeader);
                            }
                        }

                        // Physical units and style are applied on every successful cache read,
                        // including when the header was already current.
                        this.Dialog_SetResultsDataPhysical_DefaultUnits(dataProject, dataView);
                        this.Dialog_SetResultsDataPhysical_DefaultStyle(dataProject, dataView);
                    }
                }

                return dataView != null;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return false;
            }
        }

        /// <summary>
        /// Called from dialog/Results-form to read the data of the 'Project'.
        /// 1. Create rudimentary 'Project' by reading the result-names and result-types from the file system.
        /// 2. Start writing to 'Project'. First switch to Generic-Unit-Parameters. Read data set default unit from Revit-Project.Units. Solve for each Result-Type. One 'Unit' for all 'Analysis' and 'Loadcases'.
        /// 3. Start updating to 'Project'. First switch to Generic-Unit-Parameters. Read PhysicalData and update extrema data in 'Project'.
        /// </summary>
        /// <param name="path">The .rb path.</param>
        /// <param name="dataProject">The data project.</param>
        /// <param name="dataView">The data view.</param>
        /// <returns>True if data project and data view is successfully read; otherwise, false.</returns>
        public virtual bool Dialog_ReadDataProjectVerified(string path, out DialogDataProject dataProject, out DialogDataView dataView)
        {
            bool breakVerification = false;
            bool isLoadInProgress = false;

            // Sampled once up front: if block models were still loading when verification started,
            // a failed model check in phase 2 is not treated as failure.
            if (ResultsProvidersEventsManager.GetAsyncOperationCounter(ResultsProviderOperationType.GetBlockModelsFunc) > 0)
            {
                isLoadInProgress = true;
            }

            try
            {
                // Reset so earlier cancellations do not stop this run; every phase below checks
                // this flag before it starts.
                this.isContinueVerification = true;
                this.isDialogVerificationPanelInRun = true;
                this.isStartDialog = true;

                dataProject = null;
                dataView = null;

                // Check if verification panel was allocated to this project already
                bool bLoaded = this.Dialog_SetNewVerificationPanel(path);

                if (bLoaded)
                {
                    this.Dialog_ResultsForm.SetStatusText(Resources.Dialog_Connecting);
                }

                this.Dialog_ResultsForm.SetVerificationPanelVisible(true);
                this.Dialog_ResultsForm.SetGridPanelVisible(false);

                if (!bLoaded)
                {
                    return false;
                }

                this.isContinueVerification = true;

                bLoaded = true;

                DelegateToSetDialogVerificationState setVerificationState = this.Dialog_ResultsForm.SetVerificationState;
                DelegateToSetDialogVerificationBreak setVerificationBreak = this.Dialog_ResultsForm.SetVerificationBreak;

                DelegateToGetBool isVerificationCancelled = this.Dialog_IsVerificationCancelled;

                // Maps a phase result to the state shown in its verification row.
                Dictionary<bool, VerificationTablePanel.VerificationState> verificationState = new Dictionary<bool, VerificationTablePanel.VerificationState>();
                verificationState.Add(true, VerificationTablePanel.VerificationState.Verified);
                verificationState.Add(false, VerificationTablePanel.VerificationState.Failed);

                if (this.isContinueVerification && bLoaded)
                {
                    // PHASE 1
                    // Clear gridview
                    // Load model data for lazy loading
                    // Set all styles for spectrum
                    try
                    {
                        this.Dialog_ResultsForm.SetVerificationState(0, VerificationTablePanel.VerificationState.InProgress);
                        bLoaded = this.Project_GetNitrogenData(out dataProject);
                        if (bLoaded)
                        {
                            // Reset only runs after the project data was read; on failure the
                            // previous state is left alone.
                            this.Reset();

                            // 17.7.2017 changes to styles in transaction
                            if (this.externalEvent == null)
                            {
                                // Styles can only be set with an external event in place; without
                                // one phase 1 fails.
                                bLoaded = false;
                            }
                            else
                            {
                                // When already inside a transaction only the data styles are
                                // applied and the flag is cleared, so the next run creates its own
                                // transaction.
                                if (this.isInTransaction)
                                {
                                    // Wenn die Styles bereits gesetzt wurden, dann gibt es nichts mehr zu tun
                                    bLoaded = this.Dialog_SetResultsDataStyle(dataProject);
                                    this.isInTransaction = false;
                                }
                                else
                                {
                                    // Set styles within transaction
                                    Transaction transaction = new Transaction(this.RevitDocument);
                                    transaction.SetName(EActionExternal.OnInitializeStyles.ToString());
                                    // Style changes modify the document, so they must run inside a
                                    // started transaction.
                                    transaction.Start();

                                    // Clear left over custom styles if Results Explorer crashed or unexpected termination
                                    this.RemoveRemainingOverridenStyles(this.RevitDocument);

                                    this.SetStyles(this.RevitDocument);

                                    transaction.Commit();
                                    // Values read after Commit reflect the styles just written.
                                    dataProject.MaxDiagramLenght = this.MaxDiagramLength;

                                    Dictionary<EVisualization, List<StyleKey>> styles = this.GetDefinedStylesByVisualization(this.RevitDocument);
                                    // Keyed by the integer value of each visualization, with its
                                    // list of style keys.
                                    dataProject.VisualisationToDataStyleMap = new Dictionary<int, List<StyleKey>>(styles.Count);

                                    foreach (EVisualization visu in styles.Keys)
                                    {
                                        dataProject.VisualisationToDataStyleMap.Add((int)visu, styles[visu]);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        bLoaded = false;
                        HandleException(ex);
                    }
                    finally
                    {
                        // The finally block always sets the row to Verified or Failed, even after
                        // an exception, so no row is left showing InProgress.
                        this.Dialog_ResultsForm.SetVerificationState(0, verificationState[bLoaded]);
                        if (!bLoaded)
                        {
                            // A failed phase records where the break happened and the message to
                            // show; later phases are skipped because bLoaded is false.
                            this.Dialog_ResultsForm.SetVerificationBreak(FirstFailed: 1, Message: Resources.Dialog_Verification_NoProject);
                        }
                    }
                }

                if (this.isContinueVerification && bLoaded)
                {
                    // PHASE 2
                    try
                    {
                        this.Dialog_ResultsForm.SetVerificationState(1, VerificationTablePanel.VerificationState.InProgress);

                        bLoaded = this.Project_GetNitrogenModelDataVerified(dataProject);

                        if (!bLoaded)
                        {
                            // A failure is accepted while block models are still loading
                            // asynchronously, so verification continues.
                            if (isLoadInProgress)
                            {
                                bLoaded = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        bLoaded = false;
                        HandleException(ex);
                    }
                    finally
                    {
                        this.Dialog_ResultsForm.SetVerificationState(1, verificationState[bLoaded]);
                        if (!bLoaded)
                        {
                            this.Dialog_ResultsForm.SetVerificationBreak(FirstFailed: 2, Message: Resources.Dialog_Verification_NoResults);
                        }
                    }
                }

                if (this.isContinueVerification && bLoaded)
                {
                    // PHASE 2
                    try
                    {
                        // This phase only marks its row in progress and then verified; it fails
                        // only if updating the panel throws.
                        this.Dialog_ResultsForm.SetVerificationState(2, VerificationTablePanel.VerificationState.InProgress);
                    }
                    catch (Exception ex)
                    {
                        bLoaded = false;
                        HandleException(ex);
                    }
                    finally
                    {
                        this.Dialog_ResultsForm.SetVerificationState(2, verificationState[bLoaded]);
                        if (!bLoaded)
                        {
                            this.Dialog_ResultsForm.SetVerificationBreak(FirstFailed: 2, Message: Resources.Dialog_Verification_NoResults);
                        }
                    }
                }

                if (this.isContinueVerification && bLoaded)
                {
                    // PHASE 3
                    try
                    {
                        this.Dialog_ResultsForm.SetVerificationState(3, VerificationTablePanel.VerificationState.InProgress);
                        bLoaded = this.Project_GetDialogDataView(dataProject, out dataView);

                        // The row is only updated when the view was built; on failure or exception
                        // row 3 keeps its InProgress state.
                        breakVerification = bLoaded;
                    }
                    catch (Exception ex)
                    {
                        bLoaded = false;
                        HandleException(ex);
                    }
                    finally
                    {
                        if (breakVerification)
                        {
                            this.Dialog_ResultsForm.SetVerificationState(3, verificationState[bLoaded]);
                        }
                    }
                }

                // On success cached verification for this path is dropped; on failure the panel
                // data is stored, so the next open shows it and skips rerunning.
                if (bLoaded)
                {
                    DataCache_RemoveVerification(this.RevitDocument.PathName);
                }
                else
                {
                    DataCache_UpdateVerification(this.RevitDocument.PathName, this.Dialog_ResultsForm.GetVerificationPanelData());
                }

                // A cancellation during any phase makes the result false even when the last phase
                // succeeded.
                return this.isContinueVerification && bLoaded;
            }
            finally
            {
                // Always cleared, including on early return or exception, so the panel is not left
                // marked as running.
                this.isDialogVerificationPanelInRun = false;
            }
        }

        /// <summary>
        /// Called from dialog/Results-form to change the selected analysis in the 'View'. The actual used 'Loadcase'is preserved.
        /// In case the 'Loadcase'is not existing in new 'Analysis'the 'Loadcase'is still changed but selecting something in the viewer causes an error and selects a new loadcase. 
        /// </summary>
        /// <param name="idModel">The id model.</param>
        /// <param name="idAnalysis">The id analysis.</param>
        protected virtual void Dialog_OnChangeAnalysis(string idModel, Guid idAnalysis)
        {
            ElementId idLoadCase = null;
            string loadCase = string.Empty;

            // The current load case is carried over only when it exists in the current analysis;
            // otherwise the new view gets a null load case and an empty name.
            if (this.Dialog_DataSet.Project.DataLoadCase.ContainsKey(this.Dialog_DataSet.View.SelectedAnalysisId)
                && this.Dialog_DataSet.Project.DataLoadCase[this.Dialog_DataSet.View.SelectedAnalysisId].ContainsKey(this.Dialog_DataSet.View.SelectedLoadCaseId))
            {
                // Pass actually used 'Load-case'to 'Analysis'
                idLoadCase = this.Dialog_DataSet.View.SelectedLoadCaseId;
                var idSelectedAnalysis = this.Dialog_DataSet.View.SelectedAnalysisId;
                loadCase = this.Dialog_DataSet.Project.DataLoadCase[idSelectedAnalysis][idLoadCase];
            }

            DialogDataView view = null;
            // No expanded accordions and an empty filter: the new view starts from default display
            // state unless the keep-selection setting copies the old state.
            if (this.Project_GetDialogDataView(this.Dialog_DataSet.Project, idModel, idAnalysis, idLoadCase, loadCase, null, 0, null, out view))
            {               
                if (this.isDialogKeepSelectionForAnalysisChanged)
                {
                    // if Settings are set to KeepSelection then copy the view state to the new view 
                    this.Dialog_DataSet.View.CopyViewStateTo(view);
                }

                this.Dialog_DataSet.View = view;

                if (this.Dialog_IsVisible())
                {
                    this.Dialog_TryToInvoke(new Action(this.Dialog_ResultsForm.ShowAnalysis));
                }
            }
            else
            {
                // On failure the form selection is reset to the analysis that is still active.
                this.Dialog_TryToInvoke(new DelegateToSetGuid(this.Dialog_ResultsForm.SetSelectedAnalysis), this.Dialog_DataSet.View.SelectedAnalysisId);
            }
        }

        protected virtual void Dialog_OnDeletedLoadsCombination(ICollection<ElementId> loads)
        {
            var project = this.Dialog_DataSet.Project;
            var view = this.Dialog_DataSet.View;
            // A removed combination is taken out of every analysis' load-case list.
            foreach (Guid guid in project.DataLoadCase.Keys)
            {
                Dictionary<ElementId, string> loadsDictionary = project.DataLoadCase[guid];
                foreach (ElementId id in loads)
                {
                    if (loadsDictionary.ContainsKey(id))
                    {
                        loadsDictionary.Remove(id);
                    }

                    // The header entry is removed only when exactly one matches; with none or
                    // duplicates it stays unchanged.
                    List<SdxLoadCase> sdxLc = Project_Header.LoadCase.Where(lc => lc.Id == id).ToList();
                    if (sdxLc.Count == 1)
                        Project_Header.LoadCase.Remove(sdxLc[0]);
                }
            }

            this.Dialog_ResultsForm.ShowAnalysis();
        }

        protected virtual void Dialog_OnAddedLoadsCombination(Document doc, ICollection<ElementId> loads)
        {
            var project = this.Dialog_DataSet.Project;
            var view = this.Dialog_DataSet.View;
            foreach (Guid guid in project.DataLoadCase.Keys)
            {
                Dictionary<ElementId, string> loadsDictionary = project.DataLoadCase[guid];
                // An analysis whose only entry is the invalid element id is skipped, so new
                // combinations are not added to it.
                if ((loadsDictionary.Count != 1) || loadsDictionary.Keys.ElementAt(0).Value != ElementId.InvalidElementId.Value)
                {
                    foreach (ElementId id in loads)
                    {
                        Element element = doc.GetElement(id);
                        // Dictionary.Add throws when the id is already listed for this analysis.
                        loadsDictionary.Add(id, element.Name);

                        SdxLoadCase sdxLc = new SdxLoadCase();

                        sdxLc.Id = id;
                        sdxLc.Name = element.Name;
                        sdxLc.IsNotEmpty = true;
                        sdxLc.IsEnvelope = false;

                        if (element is LoadCombination)
                        {
                            // Only load combinations can be envelopes; other elements stay
                            // non-envelope.
                            sdxLc.IsEnvelope = ((element as LoadCombination).Type == LoadCombinationType.Envelope);
                        }

                        // One header entry is added per id for each analysis that qualifies, so
                        // with several qualifying analyses the header gets duplicates.
                        this.Project_Header.LoadCase.Add(sdxLc);
                    }
                }
            }

            this.Dialog_ResultsForm.ShowAnalysis();
        }

        /// <summary>
        /// Called from dialog/Results-form to change the selected loadcase or modifier in the 'View'. The actual used 'Analysis' is preserved. Reset 'View'.
        /// </summary>
        /// <param name="idModel">The id model.</param>
        /// <param name="idAnalysis">The id analysis.</param>
        /// <param name="idLoadCase">The id load case.</param>
        protected virtual void Dialog_OnChangeLoadCase(string idModel, Guid idAnalysis, ElementId idLoadCase)
        {
            // Have to reset physical data  fields to allow reload from .sdx file
            if (this.Dialog_DataSet.View.SelectedAnalysisId.Equals(idAnalysis) && this.Dialog_DataSet.View.SelectedLoadCaseId.Equals(idLoadCase))
            {
                // Reselecting the current analysis and load case only redraws the form; physical
                // data is not reloaded.
                this.Dialog_TryToInvoke(new Action(this.Dialog_ResultsForm.ShowLoadCase));
                return;
            }

            string error;

            if (this.Dialog_SetResultsDataPhysical(this.Dialog_DataSet.Project, this.Dialog_DataSet.View, Project_Header, idLoadCase, out error))
            {
                // The selection changes only after the physical data loaded; on failure the form
                // is reset to the previous load case.
                this.Dialog_DataSet.View.SelectedLoadCaseId = idLoadCase;
                this.Dialog_TryToInvoke(new Action(this.Dialog_ResultsForm.ShowLoadCase));
            }
            else
            {
                HandleError(error);
                this.Dialog_TryToInvoke(new DelegateToSetElementId(this.Dialog_ResultsForm.SetSelectedLoadCase), this.Dialog_DataSet.View.SelectedLoadCaseId);
            }
        }

        protected virtual void Dialog_SetCaption()
        {
            if (this.Dialog_ResultsForm != null)
            {
                if (this.isAnyDocumentOpened)
                {
                    if (this.RevitDocument != null && this.RevitView != null)
                    {
                        try
                        {
                            // Formatting errors are swallowed so a caption problem never
                            // interrupts the dialog.
                            string caption = string.Format(Resources.CAPTION_FORMAT_ForResultsDialog, System.IO.Path.GetFileNameWithoutExtension(RevitDocument.PathName), RevitView.Name);
                            this.Dialog_ResultsForm.Text = caption;
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    this.Dialog_ResultsForm.Text = Resources.CAPTION_Default;
                }
            }
        }

        protected virtual bool Dialog_SetNewVerificationPanel(string path)
        {
            VerificationTablePanel.VerificationData verificationData = DataCache_GetVerification(path);
            // No cached verification: build a fresh four-row panel with all rows Unknown and
            // return true so verification runs.
            if (verificationData == null)
            {
                List<string> infos = new List<string>()
                {
                    Resources.Dialog_Verification_Status,
                    Resources.Dialog_Verification_Models,
                    Resources.Dialog_Verification_Consistency,
                    Resources.Dialog_Verification_SetData
                };

                verificationData = new VerificationTablePanel.VerificationData(capacity: 4);

                this.Dialog_TryToInvoke(new DelegateToSetDialogVerificationData(this.Dialog_ResultsForm.SetVerificationPanelData), verificationData);
                // The panel is created once; later calls only reset its text and row states.
                if (this.Dialog_IsVerificationPanelSet)
                {
                    this.Dialog_TryToInvoke(new DelegateToSetDialogVerificationText(this.Dialog_ResultsForm.SetVerificationText), infos);
                    this.Dialog_TryToInvoke(new DelegateToSetDialogVerificationStateAll(this.Dialog_ResultsForm.SetVerificationState), VerificationTablePanel.VerificationState.Unknown);
                }
                else
                {
                    this.Dialog_TryToInvoke(new DelegateToSetDialogVerificationPanel(this.Dialog_ResultsForm.SetVerificationPanel), infos, VerificationTablePanel.VerificationState.Unknown);
                    this.Dialog_IsVerificationPanelSet = true;
                }

                return true;
            }
            else
            {
                // Cached verification data is shown as-is and false stops a new verification run.
                this.Dialog_TryToInvoke(new DelegateToSetDialogVerificationData(this.Dialog_ResultsForm.SetVerificationPanelData), verificationData);

                return false;
            }
        }
    }
}
