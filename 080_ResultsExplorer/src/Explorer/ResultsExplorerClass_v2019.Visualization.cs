/*
 * Shows analysis results in the active Revit view in two stages. Visualizer_CheckAndRun brings the
 * dialog's view state into line with the host selections, checks the selection against the remote
 * results package and starts any downloads. Once the downloads are done, Visualizer_Run raises the
 * external event with the OnCreateVisualization action, and Visualizer_Create draws regular
 * results (type 0) and envelope complementary results (type 1) through the spatial field manager.
 * The first stage fills shared fields such as Visualizer_ElementAnalyticalId,
 * Visualizer_ResultRegular, Visualizer_ResultComplementary and their data dictionaries, and the
 * second stage reads them. Early exits report completion with InternalEvent_SignalFinished
 * directly; Visualizer_Create reports it through Visualizer_Finalize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using REX.Common.Geometry;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using ResultsExplorer.Forms;
using ResultsExplorer.Resources;
using ResultsExplorer.Sdx;
using static ResultsExplorer.Sdx.SdxData;
using ResultsExplorer.Wpf;
using REX.Common;

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : AvfClient
    {
        /// <summary>
        /// Returns false when nothing was started: wrong document or view, unchanged host
        /// selection, or a selection with no results. Returns true otherwise, both when rendering
        /// was scheduled and when the view was only cleared.
        /// </summary>
        protected virtual bool Visualizer_CheckAndRun(UIApplication app)
        {
            // The finished signal must be raised on every early return so that whoever waits on
            // the internal event is released.
            if (!Visualizer_VerifyActiveDocument(app))
            {
                InternalEvent_SignalFinished();
                return false;
            }
            if (DebugModeHelper.IsNewResultsExplorer())
            {
                // Host interop mode: the dialog's view state is brought up to date from
                // HostInteropResultSelectionHelper before anything is drawn.
                UpdateDataSetViewData();
                bool sameResultsChecked = Dialog_DataSet.View.CheckResultsByIds(HostInteropResultSelectionHelper.SelectedResults);
                // When the checked results, load case and both filters all match the host
                // selection and no display style is waiting to be assigned, there is nothing new
                // to show, so the run ends here.
                if (sameResultsChecked && Dialog_DataSet.View.SelectedLoadCaseId == HostInteropResultSelectionHelper.SelectedLoadIds[0] && Dialog_DataSet.View.FilterRule == HostInteropResultSelectionHelper.FilterRule && Dialog_DataSet.View.FilterSele == HostInteropResultSelectionHelper.FilterSele && HostInteropStyleHelper.AssignedDisplayStyle == null)
                {
                    InternalEvent_SignalFinished();
                    return false;
                }
                ElementId elementId = HostInteropResultSelectionHelper.SelectedLoadIds[0];
                string str;
                // The results data is reloaded only when the load case really changes. The
                // override and JSON updates run only if Dialog_SetResultsDataPhysical reports
                // success.
                if (Dialog_DataSet.View.SelectedLoadCaseId != elementId && Dialog_SetResultsDataPhysical(Dialog_DataSet.Project, Dialog_DataSet.View, Project_Header, elementId, out str))
                {
                    HostInteropStyleOverrideHelper.UpdateResultsDataWhenNewLoadCaseWasSet(app.ActiveUIDocument.Document);
                    HostInteropData.UpdateResultsDataJson();
                }
                // Set after the comparison above, so the next call compares against this load
                // case.
                Dialog_DataSet.View.SelectedLoadCaseId = elementId;
                if (HostInteropStyleHelper.AssignedDisplayStyle != null)
                {
                    Dialog_DataSet.View.AssignDisplayStyleToResults(HostInteropStyleHelper.AssignedDisplayStyle, !HostInteropStyleOverrideHelper.VisualizerRunWithNewOverridenDisplayStyle);
                    // The assigned style is consumed once and then cleared. A later call with the
                    // same selection therefore passes the early-exit check above.
                    HostInteropStyleHelper.AssignedDisplayStyle = null;
                }
                Dialog_DataSet.View.FilterRule = HostInteropResultSelectionHelper.FilterRule;
                Dialog_DataSet.View.FilterSele = HostInteropResultSelectionHelper.FilterSele;
            }
            bool resumeDownload = false;
            Guid selectedAnalysisId = Dialog_DataSet.View.SelectedAnalysisId;
            RemoteResultsAccess remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(app.ActiveUIDocument.Document);
            ResultsPackage resultsPackage = remoteResultsAccess.GetResultsPackage(selectedAnalysisId);
            ResultsPackageDescriptor resultsPackageDescriptor = remoteResultsAccess.GetResultsPackageDescriptor(selectedAnalysisId);
            // A descriptor without a package means the package is known but not yet fetched. This
            // only changes the status text shown later; it doesn't change control flow.
            if (resultsPackage == null && resultsPackageDescriptor != null)
            {
                resumeDownload = true;
            }
            // Reset on each run so that a selection from an earlier run doesn't restrict this one.
            Visualizer_SelectedElementAnalyticalId = null;
            List<long> selectedElementsIds;
            // The selection filter applies only when Visualizer_UseSelection is set and the
            // current Revit selection contains model elements.
            if (this.Visualizer_UseSelection && RevitHelpers.GetSelectedModelElementId(app.ActiveUIDocument.Document, app.ActiveUIDocument.Selection.GetElementIds(), out selectedElementsIds))
            {
                List<ElementId> selectedElementsIdFilter;
                RevitHelpers.GetSelectedAnalyticalAndPhysicalModelElementId(app.ActiveUIDocument.Document, app.ActiveUIDocument.Selection.GetElementIds(), out selectedElementsIdFilter);
                if (!selectedElementsIdFilter.IsNullOrEmpty())
                {
                    // Counts how many selected analytical or physical ids appear in the package,
                    // or in the descriptor when the package is absent. If neither exists, the
                    // count stays 0 and the user gets the no-results warning.
                    var resultNumber = 0;
                    if (resultsPackage == null)
                    {
                        if (resultsPackageDescriptor != null)
                        {
                            resultNumber = resultsPackageDescriptor.Elements.Where(e => selectedElementsIdFilter.Contains(e)).ToList().Count;
                        }
                    }
                    else
                    {
                        resultNumber = resultsPackage.ElementIds.Where(e => selectedElementsIdFilter.Contains(e)).ToList().Count;
                    }
                    if (resultNumber == 0)
                    {
                        HandleMessage(new KeyValuePair<string, string>(Resources.Resources.String_CaptionWarning, Resources.Resources.Dialog_Verification_NoResults_Selection));
                        InternalEvent_SignalFinished();
                        return false;
                    }
                    Visualizer_SelectedElementAnalyticalId = RevitHelpers.GetElementAnalyticalModelIds(app.ActiveUIDocument.Document, selectedElementsIds);
                }
            }
            Visualizer_IsShowNoModelMessage = true;
            Visualizer_IsShowNoResultMessage = false;
            Dictionary<long, long> elementIdAnalyticalId;
            // Visualizer_GetElementIds decides whether there is anything to draw for the checked
            // results and filters. A false result takes the clear-only branch below.
            if (Visualizer_GetElementIds(app, Dialog_DataSet.View.GetCheckedResultIds(), Dialog_DataSet.View.GetFilterRule(), Dialog_DataSet.View.GetFilterSele(), out elementIdAnalyticalId))
            {
                Visualizer_ElementAnalyticalId = elementIdAnalyticalId;
                if (resumeDownload)
                {
                    Dialog_ResultsForm.SetStatusText(Resources.Resources.Dialog_ResumeDownload);
                }
                // A new manager is created on every run. Its OnFinalize handler is attached before
                // any download is executed.
                Downloader_Manager = new DownloadCallbackManager();
                Downloader_Manager.OnFinalize += new DialogProgressCallbackManager.OnFinalizeHandler(Downloader_DownloadManager_OnFinalize);
                List<DialogGridTreeResult> resultRegular;
                List<DialogGridTreeResult> resultComplementary;
                if (Downloader_InitializeAsyncDownload(Downloader_Manager, out resultRegular, out resultComplementary))
                {
                    // If the downloader returns no regular results, the checked results in the
                    // dialog are used instead.
                    if (resultRegular.IsNullOrEmpty())
                    {
                        resultRegular = Dialog_DataSet.View.GetCheckedResults();
                    }
                    Visualizer_ResultRegular = resultRegular;
                    // The dictionary is only pre-sized here. The SdxPhysical data is filled in
                    // later, for example by Visualizer_SetEmptyResultsData.
                    if (Visualizer_ResultRegular != null && Visualizer_ResultRegular.Count > 0)
                        Visualizer_ResultRegularData = new Dictionary<int, SdxPhysical>(Visualizer_ResultRegular.Count);
                    else
                        Visualizer_ResultRegularData = new Dictionary<int, SdxPhysical>();

                    // Complementary results are derived locally only for an envelope load case and
                    // only when the downloader supplied none.
                    if (resultComplementary.IsNullOrEmpty() && Project_Header.LoadCase.Count > 0)
                    {
                        // Single throws unless exactly one load case has the selected id. No
                        // try/catch in this method handles that.
                        SdxLoadCase sdxLoadCase = Project_Header.LoadCase.Single(lc => lc.Id == Dialog_DataSet.View.SelectedLoadCaseId);
                        if (sdxLoadCase.IsEnvelope)
                        {
                            resultComplementary = Visualizer_GetComplementaryResults(NitrogenId.GetSelected(Dialog_DataSet.Project, Dialog_DataSet.View), Visualizer_ResultRegular);
                        }
                    }
                    Visualizer_ResultComplementary = resultComplementary;
                    if (Visualizer_ResultComplementary != null && Visualizer_ResultComplementary.Count > 0)
                        Visualizer_ResultComplementaryData = new Dictionary<int, SdxPhysical>(Visualizer_ResultComplementary.Count);
                    else
                        Visualizer_ResultComplementaryData = new Dictionary<int, SdxPhysical>();

                    Dialog_ResultsForm.SetStatusProgressVisible(true);
                    // The progress range is twice the number of downloads, for example 0 to 6 for
                    // three downloads. The loop below makes one Visualizer_ProgressStep call per
                    // download.
                    Dialog_ResultsForm.SetStatusProgressData(0, 2 * Downloader_Manager.Downloads.Count, 0, 1);

                    foreach (DownloadCallbackManager.AsyncDownload download in Downloader_Manager.Downloads)
                    {
                        this.Visualizer_ProgressStep();
                        download.Execute();
                    }
                    // Rendering waits for the downloads. The timer is given
                    // Downloader_Manager.IsEmpty as its check and Visualizer_Run as its call, with
                    // the UIApplication passed as an object argument.
                    SafeTimer safeTimer = new SafeTimer(500);
                    safeTimer.CheckMethod = new SafeTimer.CheckHandler(Downloader_Manager.IsEmpty);
                    safeTimer.CallMethod = new SafeTimer.CallHandler(Visualizer_Run);
                    safeTimer.CallMethodArgs = app;
                    safeTimer.Start();
                }
                else
                {
                    // Nothing needs downloading, so rendering is requested at once.
                    Visualizer_Run(app);
                }
            }
            else
            {
                // Nothing to show: existing analysis display is removed, keeping the local-system
                // and span-direction flags. The global system is redrawn if it is checked, and the
                // view state is still cached.
                Visualization_Clear(app.ActiveUIDocument.Document, app.ActiveUIDocument.ActiveView, Dialog_DataSet.View.LocalSystem.IsChecked, Dialog_DataSet.View.SpanDirection.IsChecked, false);
                if (Dialog_DataSet.View.GlobalSystem.IsChecked)
                {
                    Visualier_CreateGlobalSystem(app);
                }
                DataCache_UpdateView(Dialog_DataSet.Project.Id, RevitView.UniqueId.ToString(), Dialog_DataSet.View);
                HostInteropData.UpdateResultsDataJson();
                InternalEvent_SignalFinished();
            }

            if (DebugModeHelper.IsNewResultsExplorer())
            {
                var numberDisplayedResults = HostInteropResultSelectionHelper.SelectedResults.Count;
                var numberOfOpenResultViews = DataCache_GetResViewNumber(Dialog_DataSet.Project.Id, RevitView.UniqueId.ToString()); //+1 for the result view that is being opened
                // The current view isn't cached yet, so it is added to the count of open result
                // views.
                if (!ViewInCache(Dialog_DataSet.Project.Id, RevitView.UniqueId.ToString()))
                {
                    numberOfOpenResultViews++;
                }
                HostInteropData.GetHostInterop().outputToCIP("ResultsVisibleChanged", numberDisplayedResults.ToString(), "");
                HostInteropData.GetHostInterop().outputToCIP("NumberOfResultsViews", numberOfOpenResultViews.ToString(), "");
            }
            return true;
        }

        /// <summary>
        /// Builds one envelope counterpart for each result whose header entry has HasEnvelope set.
        /// Results without an envelope are left out, so the list can be shorter than the input.
        /// </summary>
        protected virtual List<DialogGridTreeResult> Visualizer_GetComplementaryResults(NitrogenId id, List<DialogGridTreeResult> results)
        {
            var list = new List<DialogGridTreeResult>(results.Count);
            ElementId loadCase = id.LoadCase;

            foreach (DialogGridTreeResult result in results)
            {
                int idPhysical = result.IdPhysical;
                try
                {
                    if (Project_Header.Result[idPhysical].HasEnvelope)
                    {
                        // A copy of the regular result with FileName emptied. The original result
                        // object is not changed.
                        var dialogGridTreeResult = new DialogGridTreeResult(result)
                        {
                            FileName = string.Empty
                        };
                        // Extremes are copied only when the header holds them for this load case.
                        // Otherwise the copy keeps the values of the source result.
                        if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase))
                        {
                            dialogGridTreeResult.MaxValue = Project_Header.Result[idPhysical].LoadCaseExtremes[loadCase].Max;
                            dialogGridTreeResult.MinValue = Project_Header.Result[idPhysical].LoadCaseExtremes[loadCase].MinValue;
                        }
                        // The final true argument asks GetStyle for the complementary-result
                        // variant of the style.
                        dialogGridTreeResult.Style = GetStyle(dialogGridTreeResult.IdVisualization, dialogGridTreeResult.IdMeasure, true);
                        list.Add(dialogGridTreeResult);
                    }
                }
                catch (Exception ex)
                {
                    HandleException(ex);
                }
            }
            return list;
        }

        /// <summary>
        /// Takes an object because the SafeTimer calls it through CallMethodArgs. The Revit work is
        /// not done here but passed to the external event; ExternalEvent.Raise queues a request
        /// that Revit handles in a valid API context.
        /// </summary>
        protected virtual void Visualizer_Run(object args)
        {
            if (!(args is UIApplication))
            {
                InternalEvent_SignalFinished();
            }
            else
            {
                var uiapp = (UIApplication)args;
                if (!Visualizer_VerifyActiveDocument(uiapp))
                {
                    InternalEvent_SignalFinished();
                }
                else
                {
                    // If externalEvent is null, this path neither raises an event nor signals
                    // finished.
                    if (externalEvent != null)
                    {
                        externalAction = EActionExternal.OnCreateVisualization;
                        // The action and its arguments are set before Raise so that the handler
                        // reads OnCreateVisualization.
                        externalActionArgs = null;
                        externalEvent.Raise();
                    }
                }
            }
        }

        /// <summary>
        /// Visualizer_Create calls this from its finally block, so the status bar is reset, the
        /// progress bar hidden and the finished signal raised on every exit from Visualizer_Create.
        /// </summary>
        protected virtual void Visualizer_Finalize()
        {
            Dialog_ResultsForm.SetStatusTextDefault();
            Dialog_ResultsForm.SetStatusTextDefault();
            Dialog_ResultsForm.SetStatusAnalysis();
            Dialog_ResultsForm.SetStatusProgressVisible(false);
            InternalEvent_SignalFinished();
        }

        /// <summary>
        /// True only when the active document has the same PathName as RevitDocument and the active
        /// view has the same UniqueId as RevitView.
        /// </summary>
        protected bool Visualizer_VerifyActiveDocument(UIApplication app)
        {
            try
            {
                bool isSameDocument = app.ActiveUIDocument.Document.PathName.Equals(this.RevitDocument.PathName);
                // RevitView is bound to whichever view is active on the first call, even if the
                // document check failed. On that call the view comparison always succeeds.
                if (RevitView == null)
                {
                    RevitView = app.ActiveUIDocument.ActiveView;
                }
                return isSameDocument && app.ActiveUIDocument.ActiveView.UniqueId.Equals(RevitView.UniqueId);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The document and view are checked again after geometry is gathered, before each result
        /// type and before each element. A view switch midway therefore stops further drawing.
        /// </summary>
        protected virtual bool Visualizer_Create(UIApplication app)
        {
            bool result = false;
            try
            {
                if (!Visualizer_VerifyActiveDocument(app))
                    return false;

                SetMaxDiagramLength(app.ActiveUIDocument.Document);

                // For a load case with no values, Visualizer_SetEmptyResultsData fills zero-valued
                // data so that the rest of the pipeline still has values to draw.
                if (Project_Header.LoadCase.Count > 0)
                {
                    SdxLoadCase sdxLoadCase = Project_Header.LoadCase.Single(lc => lc.Id == Dialog_DataSet.View.SelectedLoadCaseId);

                    if (!sdxLoadCase.IsNotEmpty)
                        Visualizer_SetEmptyResultsData(sdxLoadCase);
                }

                // With no analytical element map, no results are drawn. The category visibility
                // below is still applied.
                if (!Visualizer_ElementAnalyticalId.IsNullOrEmpty())
                {
                    SpatialFieldManager spatialFieldManager = null;

                    Dictionary<long, KeyValuePair<GeometryObject, Reference>> modelElementGeometry;
                    Dictionary<long, KeyValuePair<GeometryObject, Reference>> globalSystemGeometry;
                    if (Visualizer_GetGeometry(app.ActiveUIDocument.Document, Visualizer_ElementAnalyticalId, out modelElementGeometry, out globalSystemGeometry))
                    {
                        if (!Visualizer_VerifyActiveDocument(app))
                            return false;

                        Dictionary<long, List<int>> modelElementIndices = null;
                        // Key 0 is the global-system entry. Only that entry receives the node
                        // indices and the globalSystemGeometry collection below.
                        if (Visualizer_ElementAnalyticalId.ContainsKey(0L))
                            Visualizer_GetElementNodes(Visualizer_ElementAnalyticalId, modelElementGeometry, out modelElementIndices);

                        // Earlier analysis display in this view is cleared before the spatial
                        // field manager is fetched and the new display is built.
                        Visualization_Clear(app.ActiveUIDocument.Document, app.ActiveUIDocument.ActiveView, false, false, false);

                        spatialFieldManager = Visualizer_GetSpatialFieldManager(app);

                        // SortedList keeps the order fixed: regular results (key 0) are processed
                        // before complementary results (key 1).
                        var resultDictionaryForType = new SortedList<int, List<DialogGridTreeResult>>
                        {
                            { 0, Visualizer_ResultRegular },
                            { 1, Visualizer_ResultComplementary }
                        };

                        var resultsDataDictionaryForType = new SortedList<int, Dictionary<int, SdxPhysical>>
                        {
                            { 0, Visualizer_ResultRegularData },
                            { 1, Visualizer_ResultComplementaryData }
                        };

                        Dialog_TryToInvoke(Dialog_ResultsForm.SetStatusText, new object[] { Resources.Resources.Dialog_CreateView });

                        foreach (int typeIndex in resultDictionaryForType.Keys)
                        {
                            Dictionary<int, StyleKey> dictionaryWithResultByPhysical;

                            if (resultDictionaryForType[typeIndex].IsNullOrEmpty())
                                continue;

                            if (!Visualizer_VerifyActiveDocument(app))
                                return false;

                            Dictionary<int, string> measureNameDictionaryByPhysical;
                            Dictionary<int, double> maxDictionaryByPhysical;
                            Dictionary<int, double> minDictionaryByPhysical;
                            Dictionary<int, double> maxLimitDictionaryByPhysical;
                            Dictionary<int, double> minLimitDictionaryByPhysical;
                            // A result type whose style, measure or limit data can't be gathered
                            // is skipped; the other type is still processed.
                            if (!Visualizer_GetResultsData(resultDictionaryForType[typeIndex],
                                    out dictionaryWithResultByPhysical, out measureNameDictionaryByPhysical,
                                    out maxDictionaryByPhysical, out minDictionaryByPhysical, out maxLimitDictionaryByPhysical, out minLimitDictionaryByPhysical))
                                continue;

                            // Keeps only the elements whose header results include at least one
                            // physical id present for this type.
                            var modelElementsForResultsType =
                              from pair in Visualizer_ElementAnalyticalId
                              where Project_Header.Element[pair.Key].Result.Keys.Any(phys => dictionaryWithResultByPhysical.Keys.Contains(phys))
                              select pair;
                            var modelElementsToRender = modelElementsForResultsType.ToDictionary(keySelector: pair => pair.Key, elementSelector: pair => pair.Value);

                            var modelElementsToDeleteResultsFor = from pair in Visualizer_ElementAnalyticalId select pair.Key;

                            // Elements without data for this type get their results removed for
                            // this type. Example: analytical map keys {5, 7, 9} and render keys
                            // {5, 9} remove results for 7 only.
                            foreach (long modelElementId in modelElementsToDeleteResultsFor.Except(modelElementsToRender.Keys))
                            {
                                RemoveAnalyticalResultsData(modelElementId, typeIndex);
                            }
                            
                            foreach (var modelElementId in modelElementsToRender.Keys)
                            {
                                if (!Visualizer_VerifyActiveDocument(app))
                                {
                                    // Setting false here discards any earlier success. The break
                                    // leaves only the element loop, and the next type's check then
                                    // returns false.
                                    result = false;
                                    break;
                                }

                                long analyticalElementId = modelElementId;
                                // The final argument marks the data as complementary when it
                                // belongs to type 1.
                                var visualizationData = new VisualizationData(analyticalElementId, modelElementsToRender[analyticalElementId], typeIndex, (typeIndex == 1));
                                VisualizationData data = visualizationData;
                                visualizationData.SetTitle();

                                // The three steps run in order and stop at the first one that
                                // fails; the element is drawn only if all three succeed.
                                if (Visualizer_SetElementResultData(data, resultsDataDictionaryForType[typeIndex], dictionaryWithResultByPhysical, measureNameDictionaryByPhysical, maxDictionaryByPhysical, minDictionaryByPhysical, maxLimitDictionaryByPhysical, minLimitDictionaryByPhysical, data.IsComplementary) 
                                    && Visualizer_SetElementResultValues(data, resultsDataDictionaryForType[typeIndex]) 
                                    && Visualizer_SetElementResultUnits(data, Dialog_DataSet.Project, Dialog_DataSet.View))
                                {
                                    if (data.Id == 0L)
                                    {
                                        data.ElementGeometryReferenceCollection = globalSystemGeometry;
                                        data.ElementPointIndicesCollection = modelElementIndices;
                                    }
                                    else
                                    {
                                        // A regular element gets a one-entry dictionary holding
                                        // only its own geometry, not the whole collection.
                                        var dictionaryContainingOneElementOfOldCollection = new Dictionary<long, KeyValuePair<GeometryObject, Reference>>();
                                        dictionaryContainingOneElementOfOldCollection.Add(data.Id, modelElementGeometry[data.Id]);
                                        data.ElementGeometryReferenceCollection = dictionaryContainingOneElementOfOldCollection;
                                    }
                                    // The |= means a single successful element makes the whole
                                    // call return true.
                                    result |= Visualization_Create(spatialFieldManager, data);
                                }
                            }
                        }

                        if (Dialog_DataSet.View.GlobalSystem.IsChecked)
                        {
                            Visualier_CreateGlobalSystem(app, spatialFieldManager);
                        }

                        DataCache_UpdateView(this.Dialog_DataSet.Project.Id, this.RevitView.UniqueId.ToString(), this.Dialog_DataSet.View);
                        HostInteropData.UpdateResultsDataJson();
                    }
                    else
                        result = false;
                }
                // Span-direction and shared-coordinate category visibility in the active view
                // follow the dialog checkboxes, whether or not any result was drawn.
                Category category = app.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_SpanDirectionDiagram);
                category.set_Visible(app.ActiveUIDocument.ActiveView, Dialog_DataSet.View.SpanDirection.IsChecked);
                category = app.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_SharedCoordinateSystem);
                category.set_Visible(app.ActiveUIDocument.ActiveView, Dialog_DataSet.View.LocalSystem.IsChecked);
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                Visualizer_Finalize();
            }
            return result;
        }

        /// <summary>
        /// Replaces the regular and complementary data dictionaries with zero-valued SdxPhysical
        /// entries. A list that is null or empty keeps its existing dictionary.
        /// </summary>
        private void Visualizer_SetEmptyResultsData(SdxLoadCase loadCase)
        {
            if (loadCase == null || loadCase.IsNotEmpty)
            {
                return;
            }
            if (Project_Header == null || Project_Structure == null)
            {
                return;
            }
            int typeIndex = 0;
            while (typeIndex < 2)
            {
                // typeIndex 0 selects the regular list and 1 the complementary list, matching the
                // keys used in Visualizer_Create.
                List<DialogGridTreeResult> list = typeIndex == 0 ? Visualizer_ResultRegular : Visualizer_ResultComplementary;
                if (!list.IsNullOrEmpty())
                {
                    var newDic = new Dictionary<int, SdxPhysical>(list.Count);

                    foreach (var result in list)
                    {
                        var ephysical = (EPhysical)result.IdPhysical;
                        var idPhysicalInt = result.IdPhysical;
                        var physical = SdxPhysical.Create();
                        physical.Id = ephysical;
                        physical.IdLoadCase = loadCase.Id;

                        // Only elements whose header results contain this physical id get values.
                        var elementsWithResult = from pair in Project_Header.Element
                                                    where pair.Value.Result.ContainsKey(idPhysicalInt)
                                                    select pair;
                        foreach (var elementEntry in elementsWithResult)
                        {
                            SdxModelItem modelItem = elementEntry.Value;
                            // One zero value per structural node of each element. Example: two
                            // matching elements with 3 and 2 nodes give 5 values.
                            SortedList<int, SdxNode> sortedList = Project_Structure.Element.Node[modelItem.IdRevit];
                            foreach (int idNode in sortedList.Keys)
                            {
                                SdxPhysicalValue sdxPhysicalValue = SdxPhysicalValue.Create(physical);
                                sdxPhysicalValue.IdRevit = modelItem.IdRevit;
                                sdxPhysicalValue.IdNode = idNode;
                                sdxPhysicalValue.Value = 0.0;
                                physical.Add(sdxPhysicalValue);
                            }
                        }
                        // Each IdPhysical must be unique within the list, because Dictionary.Add
                        // throws on a duplicate key.
                        newDic.Add(result.IdPhysical, physical);
                    }
                    if (typeIndex == 0)
                        Visualizer_ResultRegularData = newDic;
                    else
                        Visualizer_ResultComplementaryData = newDic;
                }
                typeIndex++;
            }
        }

        /// <summary>
        /// Places the legend once per IsLegendPositionSet state, at the lower-left of the view's
        /// content. Returns false only on a view mismatch, an already placed legend or a missing
        /// manager. A failed placement still returns true.
        /// </summary>
        private bool Visualizer_SetLegendPosition(UIApplication app, SpatialFieldManager sfm)
        {
            if (!Visualizer_VerifyActiveDocument(app))
            {
                return false;
            }
            if (IsLegendPositionSet || sfm == null)
            {
                return false;
            }
            // Saved so that the legend can be put back if the placement below throws.
            var xyzcopy = sfm.LegendPosition;
            var widthOffset = 0.0;
            var heightOffset = 0.0;
            try
            {
                var param = sfm.get_Parameter(BuiltInParameter.VIEW_TITLE_OFFSET_FROM_TOP);
                var height = param.AsDouble();
                var widthParam = sfm.get_Parameter(BuiltInParameter.VIEW_TITLE_OFFSET_FROM_LEFT);
                var width = widthParam.AsDouble();
                // Offsets come from the manager's title-offset parameters. Example: a left offset
                // of 10 gives a widthOffset of −(0.5·10)−20 = −25. If a parameter can't be read,
                // both offsets stay 0.
                widthOffset = -(0.5 * width) - 20.0;
                heightOffset = height;
            }
            catch
            {
            }
            try
            {
                var legend = sfm.GetLegend();
                var view = app.ActiveUIDocument.ActiveView;
                var elements = RevitHelpers.GetElements(app.ActiveUIDocument.Document, view);
                // The infinities are start values, so the first bounding box sets min and max.
                var boxMin = SdxXyz.Create(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
                var boxMax = SdxXyz.Create(double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity);

                foreach (Element element in elements)
                {
                    BoundingBoxXYZ boundingBoxXYZ = element.get_BoundingBox(view);
                    if (boundingBoxXYZ != null)
                    {
                        boxMin = SdxXyz.Create(
                            Math.Min(boxMin.X, boundingBoxXYZ.Min.X), 
                            Math.Min(boxMin.Y, boundingBoxXYZ.Min.Y), 
                            Math.Min(boxMin.Z, boundingBoxXYZ.Min.Z)
                        );
                        boxMax = SdxXyz.Create(
                            Math.Max(boxMax.X, boundingBoxXYZ.Max.X), 
                            Math.Max(boxMax.Y, boundingBoxXYZ.Max.Y),
                            Math.Max(boxMax.Z, boundingBoxXYZ.Max.Z)
                        );
                    }
                }

                // The frame maps world coordinates to view terms: x along RightDirection, y along
                // ViewDirection and z along UpDirection.
                var transformREXxyz = new TransformREXxyz
                {
                    BasisX = new REXxyz(view.RightDirection.X, view.RightDirection.Y, view.RightDirection.Z),
                    BasisY = new REXxyz(view.ViewDirection.X, view.ViewDirection.Y, view.ViewDirection.Z),
                    BasisZ = new REXxyz(view.UpDirection.X, view.UpDirection.Y, view.UpDirection.Z),
                    Origin = new REXxyz()
                };

                // All eight corners of the world-space box are transformed. The box's extremes in
                // view terms can fall on any corner, so min and max are taken again afterwards.
                var padXyz = new List<REXxyz>
                {
                    new REXxyz(boxMax.X, boxMax.Y, boxMax.Z),
                    new REXxyz(boxMax.X, boxMin.Y, boxMax.Z),
                    new REXxyz(boxMin.X, boxMin.Y, boxMax.Z),
                    new REXxyz(boxMin.X, boxMax.Y, boxMax.Z),
                    new REXxyz(boxMax.X, boxMax.Y, boxMin.Z),
                    new REXxyz(boxMax.X, boxMin.Y, boxMin.Z),
                    new REXxyz(boxMin.X, boxMin.Y, boxMin.Z),
                    new REXxyz(boxMin.X, boxMax.Y, boxMin.Z)
                };
                padXyz = (List<REXxyz>)REXGeometry.TransformManyPt2Local(padXyz, transformREXxyz);
                boxMin = SdxXyz.Create(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
                boxMax = SdxXyz.Create(double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity);

                foreach (REXxyz rexxyz in padXyz)
                {
                    boxMin.X = Math.Min(boxMin.X, rexxyz.x);
                    boxMin.Y = Math.Min(boxMin.Y, rexxyz.y);
                    boxMin.Z = Math.Min(boxMin.Z, rexxyz.z);
                    boxMax.X = Math.Max(boxMax.X, rexxyz.x);
                    boxMax.Y = Math.Max(boxMax.Y, rexxyz.y);
                    boxMax.Z = Math.Max(boxMax.Z, rexxyz.z);
                }

                // The local minimum corner is the left-bottom point in view terms. It is
                // transformed back to world coordinates as the base for the legend.
                var sdxxyzPad = REXGeometry.TransformSinglePt2Global(new REXxyz(boxMin.X, boxMin.Y, boxMin.Z), transformREXxyz);
                // When the parameter read failed, the zero offset becomes −20, so the legend is
                // still pushed left of the content.
                widthOffset = (Math.Abs(widthOffset) < 0.001) ? -20.0 : widthOffset;
                sfm.LegendPosition = new XYZ(sdxxyzPad.x, sdxxyzPad.y, sdxxyzPad.z) + widthOffset * view.RightDirection + heightOffset * view.UpDirection;
                IsLegendPositionSet = true;
            }
            catch
            {
                // On failure, the legend goes back to its original position and
                // IsLegendPositionSet stays unset.
                sfm.LegendPosition = xyzcopy;
            }
            return true;
        }

        /// <summary>
        /// Passes null for the two extra arguments of the fuller overload.
        /// </summary>
        private void Visualizer_CreateSpanDirection(UIApplication app)
        {
            Visualizer_CreateSpanDirection(app, null, null);
        }

        /// <summary>
        /// Passes null for the two extra arguments of the fuller overload.
        /// </summary>
        private void Visualier_CreateLocalSystem(UIApplication app)
        {
            Visualier_CreateLocalSystem(app, null, null);
        }

        /// <summary>
        /// Passes a null spatial field manager to the fuller overload. The clear-only branch of
        /// Visualizer_CheckAndRun uses this form.
        /// </summary>
        private void Visualier_CreateGlobalSystem(UIApplication app)
        {
            Visualier_CreateGlobalSystem(app, null);
        }
    }
}
