using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.UI;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Forms;
using ResultsExplorer.Properties;
using ResultsExplorer.Resources;
using ResultsExplorer.Wpf;

namespace ResultsExplorer.Explorer;

public partial class ResultsExplorerClass : AvfClient, IWin32Window, IDisposable
{
    #region Fields

    /// <summary>
    /// Selects the work run on the next external event raise. Null means no work is pending and is
    /// restored after every run.
    /// </summary>
    internal enum EActionExternal
    {
        Null,
        OnInitializeStyles,
        OnClearVisualization,
        OnCreateVisualization,
        OnSetLegendPosition,
        OnSetTitle,
        OnOpenSelectedResults,
        OnShareResults,
        OnCloseSilent,
        OnCloseDestructive,
        OnCloseLock,
        OnCloseReload,
        OnChangeAnalysis,
        OnChangeLoadCase,
        OnExecuteAction,
        OnExecuteManager
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets a instance of <see cref="ResultsExplorerClass"/> if this exists.
    /// <para>Be sure that the visualizer is create before call this property.</para>
    /// <para>The visualizer can be created using <see cref="Create"/> method.</para>
    /// </summary>
    internal static ResultsExplorerClass Instance
    {
        // Null until Create runs and again after the results form closes, so every static handler
        // checks it first.
        get => objInstance;
        private set => objInstance = value;
    }

    /// <summary>
    /// Gets or sets the object to controll the queue messages.
    /// </summary>
    private System.Timers.Timer QueueTimer { get; set; }

    #endregion

    #region Methods

    internal static ResultsExplorerClass Create()
    {
        if (Instance == null)
        {
            lock (syncInstance)
            {
                // The lock only serializes construction. The null test is outside it, so the check
                // and the assignment are not atomic.
                Instance = new ResultsExplorerClass();                
            }
        }
        return Instance;
    }

    public static bool IsCreated() { return Instance is not null; }

    /// <summary>
    /// Add an internal event to queue if does not exist already.
    /// </summary>
    /// <param name="newEvent">New internal event to test and add.</param>
    /// <param name="isHighPriority">True if the event has a high priority, false otherwise.</param>
    protected void InternalEvent_Enqueue(InternalEvent newEvent, bool isHighPriority)
    {
        // Both queues share one lock with the critical and view slots, so producers on other
        // threads never interleave with the consumer.
        lock (syncInternalEvent)
        {
            if (isHighPriority)
            {
                this.eventHighPriorityQueue.Enqueue(newEvent);
            }
            else
            {
                this.eventLowPriorityQueue.Enqueue(newEvent);
            }
        }
    }

    /// <summary>
    /// Set a new internal critical event.
    /// </summary>
    /// <param name="newEvent">New critical event to add, if internal event exist already, it is switch to the new one.</param>
    protected void InternalEvent_SetCritical(InternalEvent newEvent)
    {
        lock (syncInternalEvent)
        {
            // There is a single critical slot, so a newer critical event overwrites one not yet
            // handled.
            this.eventCritical = newEvent;
        }
    }

    /// <summary>
    /// Sets a new view changed event handler.
    /// </summary>
    /// <param name="newEvent">New view changed event to set.</param>
    protected void InternalEvent_SetViewChanged(InternalEvent newEvent)
    {
        lock (syncInternalEvent)
        {
            // Only the latest view change is kept; earlier ones not yet handled are dropped.
            this.eventChangedView = newEvent;
        }
    }

    /// <summary>
    /// Informs of the end of the loading and calculation of visualization data in background mode.
    /// </summary>
    protected void InternalEvent_SignalFinished()
    {
        // Hides the progress indicator on the UI thread. Nothing happens if the dialog is not
        // visible.
        this.Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetStatusProgressVisible), false);
    }

    private bool Dialog_TryToInvoke(Delegate method, params object[] args)
    {
        try
        {
            if (Dialog_IsVisible())
            {
                // Control.Invoke runs the delegate on the dialog's UI thread, which is required
                // for changes to form controls made from event threads.
                if (ArrayExtensions.IsNullOrEmpty(args))
                {
                    Dialog_ResultsForm.Invoke(method);
                }
                else
                {
                    Dialog_ResultsForm.Invoke(method, args);
                }
                return true;
            }
        }
        catch
        {
            // ignored
        }
        // Returns false when the dialog is hidden or the invoke threw, for example because the
        // form is being disposed. Callers get no exception.
        return false;
    }

    #endregion

    #region Events

    /// <summary>
    /// Event of a document opened in the document manager of Revit.
    /// </summary>
    internal static void OnEvent_Revit_DocumentOpened(object sender, Autodesk.Revit.DB.Events.DocumentOpenedEventArgs e)
    {
        if (Instance is null || (Instance.isHandledApplicationEvents == false))
        {
            return;
        }

        Instance.InternalEvent_OnOpenedDocument(null);
    }

    /// <summary>
    /// Event of a new view activated in the document manager of Revit.
    /// </summary>
    internal static void OnEvent_Revit_ViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
    {
        if (Instance is null || (Instance.isHandledApplicationEvents == false))
        {
            return;
        }

        if (Instance.isDialogVerificationPanelInRun == true)
        {
            // While the verification panel runs, it continues only as long as the newly active
            // view belongs to the same document, compared by path name.
            Instance.isContinueVerification = e.Document.PathName.Equals(Instance.RevitDocument.PathName);
        }

        Instance.Dialog_OnChangedDocumentView(e.Document, e.CurrentActiveView);
    }

    /// <summary>
    /// Event of a log out from the cloud account.
    /// </summary>    
    internal static void OnEvent_Revit_SignedOut()
    {
        if (Instance is null || (Instance.isHandledNotificationEvents == false))
        {
            return;
        }

        // The sign-out handler replaces any pending critical event, because only one critical
        // event is kept.
        Instance.InternalEvent_SetCritical(new InternalEvent(HandleSignedOut, null));
    }

    /// <summary>
    /// Event of a project updated in the cloud server.
    /// </summary>
    /// <param name="idProject">Identifier of the project.</param>  
    internal static void OnEvent_Revit_ProjectUpdate(string idProject)
    {
        // Nothing to do
    }

    /// <summary>
    /// Event of a analysis submitted in the cloud server.
    /// </summary> 
    /// <param name="idProject">Identifier of the project.</param>
    /// <param name="idModel">Identifier of the project model.</param>
    /// <param name="idAnalysis">Identifier of the analysis.</param>
    internal static void OnEvent_Revit_AnalysisSubmitted(string idProject, string idModel, string idAnalysis)
    {
        // Nothing to do
    }

    /// <summary>
    /// Event of a analysis completed in the cloud server.
    /// </summary> 
    /// <param name="idProject">Identifier of the project.</param>
    /// <param name="idModel">Identifier of the project model.</param>
    /// <param name="idAnalysis">Identifier of the analysis.</param>
    /// <param name="idResult">Identifier of the analysis result.</param>
    internal static void OnEvent_Revit_AnalysisCompleted(string idProject, string idModel, Guid idAnalysis, string idResult)
    {
        NitrogenId nitrogenId = new ()
        {
            Project = idProject,
            Model = idModel,
            AnalysisGuid = idAnalysis,
            Result = idResult
        };

        // With no explorer open, the completed analysis is still written to the shared static
        // dialog data, so it shows up when the explorer is next created. The lock guards that
        // shared data against concurrent notification threads.
        if (Instance is null)
        {
            lock (syncStaticEvent)
            {
                Project_UpdateDialogData_AddAnalysis(nitrogenId);
            }
            return;
        }

        // With an explorer open, the instance handles the analysis only while notification events
        // are enabled. The static cache is not touched in that case.
        if (Instance.isHandledNotificationEvents == false)
        {
            return;
        }
        Instance.Project_UpdateDialogData_AddAnalysis_Handle(nitrogenId);
    }

    /// <summary>
    /// Event of a removed analysis in the cloud server.
    /// </summary> 
    /// <param name="idProject">Identifier of the project.</param>
    /// <param name="idModel">Identifier of the project model.</param>
    /// <param name="idAnalysis">Identifier of the analysis.</param>
    internal static void OnEvent_Revit_AnalysisRemoved(Document doc, string idProject, string idModel, Guid idAnalysis)
    {
        NitrogenId nitrogenId = new ()
        {
            Project = idProject,
            Model = idModel,
            AnalysisGuid = idAnalysis
        };

        // Mirrors the completed-analysis path: the static data is updated under the same lock when
        // no explorer exists.
        if(Instance == null)
        {
            lock (syncStaticEvent)
            {
                Project_UpdateDialogData_RemoveAnalysis(nitrogenId);
            }
            return;
        }

        if (Instance.isHandledNotificationEvents == false)
        {
            return;
        }
        Instance.Project_UpdateDialogData_RemoveAnalysis_Handle(doc, nitrogenId);
    }

    /// <summary>
    /// Event of a changed results state for an analysis.
    /// </summary> 
    /// <param name="guid">New external analysis results identifier.</param>
    internal static void OnEvent_Revit_AnalysisChanged(Guid guid)
    {
        if (Instance is null)
        {
            return;
        }
        Instance.OnEvent_Handle_Revit_AnalysisChanged(guid);
    }

    /// <summary>
    /// Event of a analysis modified in the cloud server.
    /// </summary> 
    /// <param name="idProject">Identifier of the project.</param>
    /// <param name="idModel">Identifier of the project model.</param>
    /// <param name="idAnalysis">Identifier of the analysis.</param>
    /// <param name="analysisName">Name of the analysis.</param>
    internal static void OnEvent_Revit_AnalysisModified(string idProject, string idModel, Guid idAnalysis, string analysisName)
    {
        NitrogenId nitrogenId = new ()
        {
            Project = idProject,
            Model = idModel,
            AnalysisGuid = idAnalysis,
            AnalysisName = analysisName
        };
        if ((Instance is null) || (Instance.isHandledNotificationEvents == false))
        {
            return;
        }
        Instance.Project_UpdateDialogData_ModifiedAnalysis_Handle(nitrogenId);
    }

    /// <summary>
    /// Event of a changed external analysis results.
    /// </summary> 
    /// <param name="document">Model document.</param>
    internal static void OnEvent_Revit_ModelChanged(Document document)
    {
        if (Instance is null)
        {
            return;
        }
        Instance.OnEvent_Handle_Revit_ModelChanged(document);
    }

    /// <summary>
    /// Event of an added non-default load combination for the active document.
    /// </summary>
    internal static void OnEvent_Revit_LoadsCombinationAdded(Document document,
        ICollection<ElementId> loads)
    {
        if (Instance is not null)
        {
            Instance.OnEvent_Dialog_LoadsCombinationAdded(document ,loads);
            return;
        }

        // With no explorer open, the per-document cache is updated so a later dialog sees the new
        // combinations. It is keyed by document path name, and a document not cached yet is
        // ignored.
        if (DataCacheProject is null || !DataCacheProject.ContainsKey(document.PathName))
        {
            return;
        }
        DialogDataProject cache = DataCacheProject[document.PathName];

        foreach (Guid id in cache.DataLoadCase.Keys)
        {
            Dictionary<ElementId, string> loadCases = cache.DataLoadCase[id];

            //Load update for every loadCase dictionary except for combination envelopement that has "-1"
            if (loadCases.Count == 1 && loadCases.Keys.ElementAt(0).Value == -1)
            {
                continue;
            }
            foreach (ElementId newLoad in loads)
            {
                Element loadElement = document.GetElement(newLoad);
                // Each new id must not already be in the dictionary, because Dictionary.Add throws
                // on a duplicate key. The element is looked up in the given document to take its
                // display name.
                loadCases.Add(newLoad, loadElement.Name);
            }
        }
    }

    /// <summary>
    /// Event of a deleted non-default load combination for the active document.
    /// </summary>
    internal static void OnEvent_Revit_LoadsCombinationDeleted(string pathName,
        ICollection<ElementId> loads)
    {
        if (Instance is not null)
        {
            Instance.OnEvent_Dialog_LoadsCombinationDeleted(loads);
            return;
        }

        if (DataCacheProject is null || !DataCacheProject.ContainsKey(pathName))
        {
            return;
        }
        DialogDataProject cache = DataCacheProject[pathName];

        foreach (Guid id in cache.DataLoadCase.Keys)
        {
            Dictionary<ElementId, string> loadCases = cache.DataLoadCase[id];

            foreach (ElementId load in loads)
            {
                // Ids that were never cached are ignored, so deleting unknown combinations is
                // harmless.
                if (loadCases.ContainsKey(load))
                {
                    loadCases.Remove(load);
                }
            }
        }
    }

    /// <summary>
    /// Event of a document saved as in the document manager of Revit.
    /// </summary>
    internal static void OnEvent_Revit_DocumentSavedAs(object sender, Autodesk.Revit.DB.Events.DocumentSavedAsEventArgs e)
    {
        if (Instance is null || (Instance.isHandledApplicationEvents == false))
        {
            return;
        }

        Instance.Dialog_OnChangedDocumentView(e.Document, e.Document.ActiveView);
    }

    /// <summary>
    /// Event occurs before a document are closed in the document manager of Revit.
    /// This event wait until the visualizer free all resources and you can close the document correctly.
    /// </summary>
    internal static void OnEvent_Revit_DocumentClosing(object sender, Autodesk.Revit.DB.Events.DocumentClosingEventArgs e)
    {
        if (Instance is not null)
        {
            // Resources are freed for the closing document whenever an explorer exists and either
            // application events are on or the new explorer debug mode is active. This lets the
            // document close after the visualizer lets go of it.
            if (Instance.isHandledApplicationEvents || DebugModeHelper.IsNewResultsExplorer())
            {
                Instance.InternalEvent_Handle_OnClosingDocument(e.Document.PathName);
            }  
        }
    }

    /// <summary>
    /// Event of a document closed in the document manager of Revit.
    /// </summary>
    internal static void OnEvent_Revit_DocumentClosed(object sender, Autodesk.Revit.DB.Events.DocumentClosedEventArgs e)
    {
        if (Instance is null || (Instance.isHandledApplicationEvents == false))
        {
            return;
        }
        // Closing a document is queued as high priority, so it is handled before ordinary queued
        // work.
        Instance.InternalEvent_Enqueue(new InternalEvent(Instance.InternalEvent_Handle_OnClosedAllDocuments, null), true);
    }

    /// <summary>
    /// Occurs when an external event is raised.
    /// </summary>
    /// <param name="app"> The application within which the external event is being executed.</param>
    private void External_OnRaiseEvent(UIApplication app)
    {
        // Set by the CreateVisualization branch and read after the switch to decide whether the
        // initial transaction is committed or rolled back; any branch that leaves it true gets a
        // commit.
        bool actionResult = true;
        Transaction transaction = null;
        try
        {
            // Nothing was requested, so no transaction is opened. The finally block still runs and
            // sets any waiting signal, so a caller blocked on it is released.
            if (externalAction == EActionExternal.Null)
            {
                return;
            }

            // Without an active document there is nothing to open a transaction on. The request is
            // dropped, but the finally block still clears the action and signals the waiter.
            if (app is null || app.ActiveUIDocument is null || app.ActiveUIDocument.Document is null)
            {
                return;
            }

            // Each raised external event gets its own transaction on the active document. All
            // branches share it, so every model change made below is committed or rolled back as
            // one unit named after the action.
            transaction = new (app.ActiveUIDocument.Document);
            transaction.SetName(externalAction + "_initial");
            transaction.Start();
            switch (externalAction)
            {
                // Reset Material Styles
                case EActionExternal.OnInitializeStyles:
                    // Leftover overridden styles are removed before new styles are set, so stale
                    // overrides do not remain next to the new ones.
                    RemoveRemainingOverridenStyles(app.ActiveUIDocument.Document);
                    SetStyles(app.ActiveUIDocument.Document);
                    break;
                // Clear Visualization
                case EActionExternal.OnClearVisualization:
                    Visualization_Clear(app.ActiveUIDocument.Document, app.ActiveUIDocument.Document.ActiveView, false, false, false);
                    // Reports to the host that results are no longer shown, after the
                    // visualization is cleared in the same transaction.
                    HostInteropData.GetHostInterop().outputToCIP("ResultsVisibleOff", "0", "");
                    break;
                // Invoke actions
                case EActionExternal.OnExecuteAction:
                    // A missing or wrongly typed argument counts as failure, so the transaction is
                    // rolled back.
                    if (externalActionArgs is not null && externalActionArgs is ToHandleExternalAction)
                    {
                        actionResult = ((ToHandleExternalAction)externalActionArgs).Invoke(app);
                    }
                    else
                    {
                        actionResult = false;
                    }
                    break;
                // Create Visualization
                case EActionExternal.OnCreateVisualization:
                    // The assignment inside the condition is intended. The create result becomes
                    // the action result, and on success the initial transaction is committed here,
                    // before the legend is placed in a second transaction.
                    if (actionResult = Visualizer_Create(app))
                    {
                        transaction.Commit();
                        // The second transaction replaces the captured local variable. A failure
                        // thrown inside this action is therefore rolled back on the "_actual"
                        // transaction by the catch block, not on the one already committed.
                        Action action = () =>
                        {
                            transaction = new Transaction(app.ActiveUIDocument.Document);
                            transaction.SetName(externalAction.ToString() + "_actual");
                            transaction.Start();
                            actionResult = Visualizer_SetLegendPosition(app,
                                GetSpatialFieldManager(app.ActiveUIDocument.Document, app.ActiveUIDocument.ActiveView));
                            if (actionResult)
                            {
                                transaction.Commit();
                                // After a successful legend step, old overridden display styles
                                // are flagged for removal on a later visualizer run rather than
                                // removed inside this transaction.
                                if (HostInteropStyleOverrideHelper.AreNoLongerNeededStylesToRemove())
                                {
                                    HostInteropStyleOverrideHelper.RemoveOldOverridenDisplayStyleAfterVisualizerRun = true;
                                }
                            }
                            else
                            {
                                transaction.RollBack();
                            }
                        };
                        // Under the web UI test mode the legend step is journaled as an
                        // asynchronous event. Otherwise it runs right away inside this handler
                        // call.
                        if(DebugModeHelper.IsWebUIResultsExplorerTest())
                        {
                            JournalHelper.JournalAsyncEvent("External Event processed", action);
                        }
                        else
                        {
                            action();
                        }
                    }
                    else
                    {
                        transaction.RollBack();
                    }
                        break;
                // Execute Results Manager
                case EActionExternal.OnExecuteManager:
                        // invoke handler
                        if (externalActionArgs is not null && externalActionArgs is ToHandleExternalAction)
                        {
                            // The Results Manager runs only after the handler succeeded. If the
                            // argument is not a handler, actionResult stays true and the empty
                            // transaction is committed.
                            actionResult = ((ToHandleExternalAction)externalActionArgs).Invoke(app);
                            // exec results manager
                            if (actionResult)
                            {
                                this.ResultsManager_Run();
                            }
                        } 
                        break;
                default:
                    break;
            }
            // CreateVisualization commits or rolls back its own transactions above, so only the
            // other actions are finished here. Committing the first transaction twice would fail.
            if (externalAction != EActionExternal.OnCreateVisualization)
            {
                if (actionResult)
                {
                    transaction.Commit();
                }
                else
                {
                    transaction.RollBack();
                }
            }
        }
        catch
        {
            // Any exception from an action ends in a rollback of whichever transaction the
            // variable currently holds, and the exception is swallowed.
            transaction?.RollBack();
        }
        finally
        {
            // reset flags
            this.externalAction = EActionExternal.Null;
            // The arguments are cleared with the action, so a later raise cannot reuse arguments
            // meant for an earlier request.
            this.externalActionArgs = null;
            // A caller waiting for this action is woken only after the transaction has ended. The
            // field is then cleared so the same signal is never set twice.
            if (this.externalActionSignalFinished != null)
            {
                this.externalActionSignalFinished.Set();
                this.externalActionSignalFinished = null;
            }
        }
    }
    #endregion

    #region Dialog Events
    /// <summary>
    /// Set the tree of results in the select dialog for the current view.
    /// </summary>
    protected virtual bool Dialog_SetResultsTreeForCurrLoad(bool isEnvelopeOrCombination, 
        DialogDataView dataView, ResultsExplorer.Sdx.SdxHeader header, out string error)
    {
        error = string.Empty;
        // A missing view, a missing header or an invalid header leaves dataView.Result untouched
        // and returns the header-read error.
        if ((dataView is null) || (header is null) || (header.IsValid() == false))
        {
            error = Resources.Resources.Info_CanNotReadHeader;
            return false;
        }

        // create the nodes for groups
        dataView.Result = new List<DialogGridTreeResult>(header.Tree.Count);
        for (int i = 0, c = header.Tree.Count; i < c; i++)
        {
            ResultsExplorer.Sdx.SdxTreeGroup group = header.Tree[i];
            // Deformation is not offered for envelope or combination load cases, so the whole
            // group is skipped.
            if ((group.Group == ResultsExplorer.Sdx.SdxData.EGroup.I_VG_RESULT_DEFORMATION) && isEnvelopeOrCombination)
            {
                continue;
            }

            // add item fo group
            DialogGridTreeResult item = new (GetFriendlyName(group.Group.ToString()), Array.Empty<DialogGridTreeResult>())
            {
                IdGroup = (int)group.Group
            };
            // set bool props
            switch (group.Group)
            {
                case ResultsExplorer.Sdx.SdxData.EGroup.I_VG_RESULT_DEFORMATION:
                    // The deformation group is a leaf node with no measure or physical children.
                    // Its fixed physical and measure ids select the visualization and style
                    // directly.
                    item.IdPhysical = 3500;
                    item.IsPhysical = true;
                    item.IdMeasure = 100;
                    item.ScaleFactor = group.Group == ResultsExplorer.Sdx.SdxData.EGroup.I_VG_RESULT_SURFACE ? -1 : 1;
                    item.IdVisualization = (int)this.GetVisualization(item.IdPhysical);
                    item.Style = GetStyle(item.IdVisualization, item.IdMeasure, false);
                    item.Children = new List<DialogGridTreeResult>();
                    item.IsExpanded = false;
                    break;
                case ResultsExplorer.Sdx.SdxData.EGroup.I_VG_RESULT_CIRCLE:
                case ResultsExplorer.Sdx.SdxData.EGroup.I_VG_RESULT_LINE:
                case ResultsExplorer.Sdx.SdxData.EGroup.I_VG_LTD_LIVE_LOAD_REDUCTION:
                    // ::SW89576 In this consideration it has to be taken into account that high-res results never touch the steel shapes so if here is at least one result on lines
                    // we need to show LTD node because we assume that high-res results exist
                    if (group.Group == ResultsExplorer.Sdx.SdxData.EGroup.I_VG_LTD_LIVE_LOAD_REDUCTION)
                    {
                        // This continue skips the whole group, not just one node, so no live load
                        // reduction node is added for envelope or combination cases.
                        if (isEnvelopeOrCombination)
                        {
                            // not supported for envelope and combination load cases
                            continue;
                        }
                    }
                    // initialize the children
                    item.Children = new List<DialogGridTreeResult>(group.Count);
                    // create the physical prop nodes
                    for (int id = 0, d = group.Count; id < d; id++)
                    {
                        ResultsExplorer.Sdx.SdxTreeMeasure measure = group[id];
                        foreach (ResultsExplorer.Sdx.SdxTreePhysical treePhysical in measure)
                        {
                            string friendlyPhysical = GetFriendlyName(treePhysical.Physical.ToString());
                            DialogGridTreeResult itemPhysical = new (friendlyPhysical, Array.Empty<DialogGridTreeResult>())
                            {
                                IdPhysical = (int)treePhysical.Physical,
                                IsPhysical = true,
                                IdMeasure = (int)measure.Measure,
                                ScaleFactor = 1
                            };
                            itemPhysical.IdVisualization = (int)this.GetVisualization(itemPhysical.IdPhysical);
                            itemPhysical.Style = GetStyle(itemPhysical.IdVisualization, itemPhysical.IdMeasure, false);
                            item.Children.Add(itemPhysical);
                        }
                    }
                    break;
                default:
                    // initialize the children
                    item.Children = new List<DialogGridTreeResult>(group.Count);
                    // Surface group nodes are marked as excluding their parent.
                    item.IsExcludingParent = group.Group == ResultsExplorer.Sdx.SdxData.EGroup.I_VG_RESULT_SURFACE;
                    // create the measure prop nodes
                    for (int j = 0, d = group.Count; j < d; j++)
                    {
                        ResultsExplorer.Sdx.SdxTreeMeasure measure = group[j];
                        DialogGridTreeResult itemMeasure = new (GetFriendlyName(measure.Measure.ToString()), Array.Empty<DialogGridTreeResult>())
                        {
                            Children = new List<DialogGridTreeResult>(measure.Count)
                        };
                        // Because && binds tighter than the second "or" list only through the "is"
                        // patterns, this reads as (group is Other or Reinforcement) and (measure
                        // is other-surface or reinforcement-area-surface).
                        if (group.Group
                                is ResultsExplorer.Sdx.SdxData.EGroup.I_VG_OTHER
                                or ResultsExplorer.Sdx.SdxData.EGroup.I_VG_RESULT_REINFORCEMENT
                            && measure.Measure
                                is ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_OTHER_SURFACE
                                or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_REINF_AREA_SURFACE)
                        {
                            itemMeasure.IsExcludingParent = true;
                        }
                        itemMeasure.IsExpanded = false;
                        itemMeasure.IdMeasure = (int)measure.Measure;
                        // Starts at -1 so the pre-increment below gives the first "other" physical
                        // an offset of 0, the next 1, and so on. For example, three user-named
                        // results on one measure get Physical, Physical+1 and Physical+2. The
                        // counter is reset for each measure.
                        int countOfOther = -1;
                        foreach (ResultsExplorer.Sdx.SdxTreePhysical treePhysical in measure)
                        {
                            // create the physical item
                            DialogGridTreeResult itemPhysical;
                            switch (treePhysical.Physical)
                            {
                                case ResultsExplorer.Sdx.SdxData.EPhysical.I_RES_OTHER_NODE:
                                case ResultsExplorer.Sdx.SdxData.EPhysical.I_RES_OTHER_BAR:
                                case ResultsExplorer.Sdx.SdxData.EPhysical.I_RES_OTHER_SURF:
                                case ResultsExplorer.Sdx.SdxData.EPhysical.I_RES_OTHER_SCALAR:
                                    // User-defined "other" results keep their own names instead of
                                    // a friendly name. Their ids are shifted by the counter so
                                    // entries under the same measure stay distinct.
                                    itemPhysical = new DialogGridTreeResult(treePhysical.PhysicalName, Array.Empty<DialogGridTreeResult>())
                                    {
                                        PhysicalName = treePhysical.PhysicalName,
                                        IdPhysical = (int)treePhysical.Physical + (++countOfOther)
                                    };
                                    break;
                                default:
                                    itemPhysical = new DialogGridTreeResult(GetFriendlyName(treePhysical.Physical.ToString()), Array.Empty<DialogGridTreeResult>());
                                    if (isEnvelopeOrCombination)
                                    {
                                        // Measure exceptions: They don't have min-max combinations because they don't allow combinations (LPL, ForceLoad, MomentLoad, FreeNodeLoad)
                                        if (measure.Measure is ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_FORCE
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_MOMENT
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_STRESS
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_DISPLACEMENT
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_ROTATION
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_LINEAR_FORCE
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_LINEAR_MOMENT
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_LINEAR_STRESS
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_REACTION_FORCE
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_REACTION_MOMENT
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_BAR_DISPLACEMENT
                                            or ResultsExplorer.Sdx.SdxData.EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT)
                                        {
                                            // create node with envelope/combination items (Max/Min)	
                                            itemPhysical.Children = new List<DialogGridTreeResult>();
                                            // add 'max' envelope/combination item
                                            DialogGridTreeResult itemPhysicalEnvelopeMax = new (ResultsExplorer.Resources.Resources.String_MAX, Array.Empty<DialogGridTreeResult>())
                                            {
                                                IsPhysical = true,
                                                IsEnvelope = true,
                                                IdPhysical = (int)treePhysical.Physical + 1,
                                                IdMeasure = (int)measure.Measure,
                                                ScaleFactor = group.Group == ResultsExplorer.Sdx.SdxData.EGroup.I_VG_RESULT_SURFACE ? -1 : 1
                                            };
                                            // The Max item uses id Physical+1 to tell it apart
                                            // from the plain result. Its visualization is looked
                                            // up by the base physical (id - 1), so Max and Min
                                            // share the base result's visualization kind.
                                            itemPhysicalEnvelopeMax.IdVisualization = (int)this.GetVisualization(itemPhysicalEnvelopeMax.IdPhysical - 1);
                                            itemPhysicalEnvelopeMax.Style = GetStyle(itemPhysicalEnvelopeMax.IdVisualization, itemPhysicalEnvelopeMax.IdMeasure, false);
                                            itemPhysical.Children.Add(itemPhysicalEnvelopeMax);
                                            // add 'min' envelope/combination item
                                            DialogGridTreeResult itemPhysicalEnvelopeMin = new (ResultsExplorer.Resources.Resources.String_MIN, Array.Empty<DialogGridTreeResult>())
                                            {
                                                IsPhysical = true,
                                                IsEnvelope = true,
                                                IdPhysical = (int)treePhysical.Physical + 2,
                                                IdMeasure = (int)measure.Measure,
                                                ScaleFactor = group.Group == ResultsExplorer.Sdx.SdxData.EGroup.I_VG_RESULT_SURFACE ? -1 : 1
                                            };
                                            // The Min item uses Physical+2, and subtracting 2
                                            // again yields the base physical for the visualization
                                            // lookup. Changing either offset needs the matching
                                            // subtraction changed too.
                                            itemPhysicalEnvelopeMin.IdVisualization = (int)this.GetVisualization(itemPhysicalEnvelopeMin.IdPhysical - 2);
                                            itemPhysicalEnvelopeMin.Style = GetStyle(itemPhysicalEnvelopeMin.IdVisualization, itemPhysicalEnvelopeMin.IdMeasure, false);
                                            itemPhysical.Children.Add(itemPhysicalEnvelopeMin);
                                            // This break leaves the switch, so the assignment
                                            // below is skipped and the parent node keeps
                                            // IdPhysical 0 while acting only as a Max/Min
                                            // container.
                                            break;
                                        }
                                    }
                                    // Measures outside the list above reach this line even for
                                    // envelope or combination cases. They get a plain leaf with no
                                    // Max/Min children.
                                    itemPhysical.IdPhysical = (int)treePhysical.Physical;
                                    break;
                            }
                            // set physical bool prop and round ScaleFactor
                            if (isEnvelopeOrCombination == false)
                            {
                                // For envelope and combination cases the node is left without
                                // physical flag, measure, style or scale. Only its Max/Min
                                // children carry those values.
                                itemPhysical.IsPhysical = true;
                                //Fix Axial stress over its name. For Steel it has no Axial stress, it is Axial force and for Section it does not have this physical prop, it's Axial Strain calculated like forceM.
                                itemPhysical.IdMeasure = itemPhysical.IdPhysical == 3005 ? 1011 : (int)measure.Measure;
                                // Surface group results are shown with their sign inverted (factor
                                // -1). All other groups keep their sign.
                                itemPhysical.ScaleFactor = group.Group == ResultsExplorer.Sdx.SdxData.EGroup.I_VG_RESULT_SURFACE ? -1 : 1;
                                itemPhysical.IdVisualization = (int)this.GetVisualization(itemPhysical.IdPhysical);
                                itemPhysical.Style = GetStyle(itemPhysical.IdVisualization, itemPhysical.IdMeasure, false);
                            }
                            itemMeasure.Children.Add(itemPhysical);
                        }
                        item.Children.Add(itemMeasure);
                    }
                    break;
            }
            dataView.Result.Add(item);
        }
        return true;
    }

    /// <summary>
    /// Evento de pulsación del botón de ayuda en la ventana de diálogo de selección de resultados.
    /// </summary>
    protected virtual void OnEvent_Dialog_HelpClicked(object sender, EventArgs e)
    {
        if (isHandledDialogEvents == false)
        {
            return;
        }
        this.RunHelp(null);
    }

    /// <summary>
    /// Evento de pulsación del botón de aplicar en la ventana de diálogo de selección de resultados.
    /// </summary>
    protected virtual void OnEvent_Dialog_ApplyClicked(object sender, EventArgs e)
    {
        Visualizer_Apply();
    }

    /// <summary>
    /// Evento de pulsación del botón del gestor de resultados en la ventana de diálogo de selección de resultados.
    /// </summary>
    protected virtual void OnEvent_Dialog_ResultsManagerClicked(object sender, EventArgs e)
    {
        if (isHandledDialogEvents == false)
        {
            return;
        }
        this.ResultsManager_Execution();
    }

    /// <summary>
    /// Event to handle a change of the analysis results.
    /// </summary>
    protected virtual void OnEvent_Handle_Revit_AnalysisChanged(Guid guid)
    {
        if(isHandledApplicationEvents == false)
        {
            return;
        }
        Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetStatusAnalysis),
            Dialog_DataSet.Project is null || (Dialog_DataSet.Project.IsValid() == false));
    }

    /// <summary>
    /// Event to handle a change of the model.
    /// </summary>
    protected virtual void OnEvent_Handle_Revit_ModelChanged(Document document)
    {
        // Only the first model change after the flag is cleared updates the status. Later changes
        // return early until isModelChanged is reset elsewhere.
        if((isHandledApplicationEvents == false) || isModelChanged == true)
        {
            return;
        }

        isModelChanged = true;

        // The status is updated only for the document this explorer is showing, matched by path
        // name.
        if (RevitDocument.PathName == document.PathName)
        {
            Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetStatus),
            Dialog_DataSet.Project is null || (Dialog_DataSet.Project.IsValid() == false));
        }
    }

    /// <summary>
    /// Evento de cierre de ventana de diálogo de selección de resultados.
    /// </summary>
    protected virtual void OnEvent_Dialog_FormClosing(object sender, FormClosingEventArgs  e)
    {
        // Results access events are unhooked first, so no package or provider event reaches this
        // object after its form closes.
        ResultsAccess.PackagesStatusChanged -= ResultsAccess_PackagesStatusChanged;
        ResultsAccess.PackagesAdded -= ResultsAccess_PackagesAdded;
        ResultsAccess.PackagesDeleted -= ResultsAccess_PackagesDeleted;
        ResultsAccess.PackagesModified -= ResultsAccess_PackedModified;
        ResultsProvidersEventsManager.ProviderEvent -= ResultsProvidersEventsManager_ProviderEvent;
        RemoteResultsAccess.ResultsDescriptorsChanged -= RemoteResultsAccess_ResultsDescriptorsChanged;
        // Clearing the singleton lets Create build a fresh explorer next time, and it makes the
        // static event handlers fall back to their no-instance paths.
        Instance = null;
        isHandledApplicationEvents = false;
        // Unhooking the dialog handlers also clears isHandledDialogEvents, so help and Results
        // Manager clicks are ignored from here on.
        this.OnEvent_SetResultsDialogEventsHandlers(false);

        if (this.externalEvent is not null)
        {
            // The external event is disposed before the references are dropped, so it cannot be
            // raised again against this closed explorer.
            this.externalEvent.Dispose();
        }

        if (this.resultsBuilderExternalEvent is not null)
        {           
            this.resultsBuilderExternalEvent = null;
        }       
       
        this.externalEvent = null;
        this.externalEventHandler = null;
    }

    /// <summary>
    /// Evento de activación de ventana de diálogo de resultados.
    /// </summary>
    protected virtual void OnEvent_Dialog_Shown(object sender, EventArgs e)
    {
        // Application events are handled only once the dialog is shown, and FormClosing turns them
        // off again.
        this.isHandledApplicationEvents = true;
    }

    /// <summary>
    /// Evento de provisión del conjunto de datos para refresco de la ventana de selección de resultados.
    /// </summary>
    protected virtual DialogDataSet OnEvent_Dialog_ProvideDataSet() 
    {
        // The same lock guards every replacement of Dialog_DataSet, so the form always gets a
        // complete data set.
        lock (syncDialogDataSet)
        {
            return Dialog_DataSet;
        }
    }

    /// <summary>
    /// Event check if the current model is coherent.
    /// </summary> 
    /// <param name="idModel">Model identifier.</param>
    protected bool OnEvent_Dialog_ProvideModelCoherency(string idModel)
    {
        // nothing to check yet
        return true;
    }

    /// <summary>
    /// Event check if the current results from analysis are coherent.
    /// </summary> 
    /// <param name="guid">Results identifier.</param>
    protected bool OnEvent_Dialog_ProvideAnalysisCoherency(Guid guid)
    {        
        // Starting from InProgress means the results count as not coherent when neither a local
        // package nor a descriptor exists for the guid.
        ResultsStatus resultsStatus = ResultsStatus.InProgress;
        RemoteResultsAccess resultsAccessLocal = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
        ResultsPackage package = resultsAccessLocal.GetResultsPackage(guid);
        ResultsPackageDescriptor descriptor = resultsAccessLocal.GetResultsPackageDescriptor(guid);
        // A local package reports its status directly. Otherwise the remote descriptor's status is
        // used.
        if (package == null)
        {
            if (descriptor != null)
            {
                resultsStatus = descriptor.ResultsStatus;
            }
        }
        else
        {
            resultsStatus = package.GetResultsStatus();
        }
        ResultsStatus status = resultsStatus;
        return status != ResultsStatus.InProgress;
    }

    /// <summary>
    /// Evento del cambio de análisis activo en ventana de selección de resutados.
    /// </summary> 
    /// <param name="idModel">Identificador del modelo.</param>
    /// <param name="idAnalysis">Identificador del nuevo análisis.</param>
    protected virtual void OnEvent_Dialog_ChangeAnalysis(string idModel, System.Guid idAnalysis)
    {
        Dialog_OnChangeAnalysis(idModel, idAnalysis);
    }

    /// <summary>
    /// Evento del cambio de caso de carga seleccionado en ventana de selección de resutados.
    /// </summary> 
    /// <param name="idModel">Identificador del modelo.</param>
    /// <param name="idAnalysis">Identificador de análisis.</param>
    /// <param name="idLoadCase">Identificador del nuevo caso de carga.</param>
    protected virtual void OnEvent_Dialog_ChangeLoadCase(string idModel, System.Guid idAnalysis, ElementId idLoadCase)
    {
        // The first load case change ends the start-up state of the dialog.
        if (isStartDialog)
        {
            isStartDialog = false;
        }
        Dialog_OnChangeLoadCase(idModel, idAnalysis, idLoadCase);
    }

    // Dialog_OnAddedLoadsCombination
    protected virtual void OnEvent_Dialog_LoadsCombinationAdded(Document doc, ICollection<ElementId> loads)
    {
        this.Dialog_OnAddedLoadsCombination(doc, loads);
    }
    // Dialog_OnDeletedLoadsCombination
    protected virtual void OnEvent_Dialog_LoadsCombinationDeleted(ICollection<ElementId> loads)
    {
        this.Dialog_OnDeletedLoadsCombination(loads);
    }

    /// <summary>
    /// Establece los manejadores de eventos para el formulario de resultados.
    /// </summary>
    /// <param name="set">True para establecer los manejadores de eventos, false en caso contrario.</param>
    protected virtual void OnEvent_SetResultsDialogEventsHandlers(bool set)
    {
        if (this.Dialog_ResultsForm is null)
        {
            return;
        }
        // The flag makes subscribing idempotent, so calling this twice with true does not attach
        // the Shown and FormClosing handlers twice.
        if (set && (this.isHandledDialogEvents == false))
        {
            // set handlers
            this.Dialog_ResultsForm.Shown += this.OnEvent_Dialog_Shown;
            this.Dialog_ResultsForm.FormClosing += this.OnEvent_Dialog_FormClosing;
            this.Dialog_ResultsForm.DataSetProvider = this.OnEvent_Dialog_ProvideDataSet;
            this.Dialog_ResultsForm.CheckModelCoherency = this.OnEvent_Dialog_ProvideModelCoherency;
            this.Dialog_ResultsForm.CheckAnalysisCoherency = this.OnEvent_Dialog_ProvideAnalysisCoherency;
            this.Dialog_ResultsForm.ChangeAnalysis = this.OnEvent_Dialog_ChangeAnalysis;
            this.Dialog_ResultsForm.ChangeLoadCase = this.OnEvent_Dialog_ChangeLoadCase;
            this.Dialog_ResultsForm.ApplyClicked = this.OnEvent_Dialog_ApplyClicked;
            this.Dialog_ResultsForm.HelpClicked = this.OnEvent_Dialog_HelpClicked;
            this.Dialog_ResultsForm.ResultsManagerClicked = this.OnEvent_Dialog_ResultsManagerClicked;
            this.isHandledDialogEvents = true;
        }
        else if (!set && this.isHandledDialogEvents)
        {
            // reset handlers
            this.Dialog_ResultsForm.Shown -= this.OnEvent_Dialog_Shown;
            this.Dialog_ResultsForm.FormClosing -= this.OnEvent_Dialog_FormClosing;
            this.Dialog_ResultsForm.ApplyClicked = null;
            this.Dialog_ResultsForm.HelpClicked = null;
            this.Dialog_ResultsForm.CheckModelCoherency = null;
            this.Dialog_ResultsForm.ChangeAnalysis = null;
            this.Dialog_ResultsForm.ChangeLoadCase = null;
            this.Dialog_ResultsForm.DataSetProvider = null;
            this.Dialog_ResultsForm.ResultsManagerClicked = null;
            this.isHandledDialogEvents = false;
        }
    }
    #endregion
}
