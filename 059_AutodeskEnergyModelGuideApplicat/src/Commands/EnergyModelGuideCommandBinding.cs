/*
 * Binds the Energy Model Guide Revit command. When the command runs, the active document and its
 * loaded links are wrapped in a transaction manager, the dockable pane is shown, and the main page
 * view model is loaded from the model. While the pane is open, several handlers keep it in step
 * with Revit: Idling drains queued transactions and pending view-model updates, DocumentChanged
 * schedules refreshes, and ViewActivated or DocumentClosing close the pane. ClosePane removes the
 * four subscriptions that ExecuteImpl adds, so the two must stay paired.
 */
using Autodesk.EnergyModelGuide.Application.Constants;
using Autodesk.EnergyModelGuide.Application.Models;
using Autodesk.EnergyModelGuide.Application.Revit;
using Autodesk.EnergyModelGuide.Application.Revit.Transactions;
using Autodesk.EnergyModelGuide.Application.Utils;
using Autodesk.EnergyModelGuide.Application.ViewModels;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.EnergyModelGuide.Application.Commands;

public class EnergyModelGuideCommandBinding(UIControlledApplication application) : CommandBindingBase(application, Global.RevitCommandId)
{
    #region Private members
    
    private static readonly JournalLogger _logger = new();
    /// <summary>
    /// Replaced on every run of the command; read by OnIdling and cleared by OnDocumentClosing.
    /// </summary>
    private RevitTransactionManager? _transactionManager;
    /// <summary>
    /// Title of the document the pane was opened for; OnViewActivated compares the active
    /// document's title against it.
    /// </summary>
    private string _modelName = string.Empty;
    private DockablePane? _dockablePane;
    private UIApplication? _uiApp;

    #endregion

    protected override void BeforeExecuteImpl(UIApplication? uiApp, BeforeExecutedEventArgs args)
    {
        args.UsingCommandData = false;
    }

    protected override void ExecuteImpl(UIApplication? uiApp, ExecutedEventArgs args)
    {
        try
        {
            var doc = args.ActiveDocument;
            // Documents lists the active document first and then the loaded link documents; the
            // length converter and the model title below come from the active one.
            _transactionManager = new RevitTransactionManager
            {
                Application = uiApp, 
                Documents = GetFpDocuments(uiApp!, doc!),
                Document = doc
            };
            LengthUnitConverter.Document = _transactionManager.Document;
            _modelName = _transactionManager.Document.Title;
            
            // These subscriptions are removed in ClosePane; any earlier ones are removed first so
            // running the command again does not add duplicate handlers.
            _uiApp = uiApp;
            uiApp!.Idling -= OnIdling;
            uiApp.ViewActivated -= OnViewActivated;
            doc!.DocumentClosing -= OnDocumentClosing;
            uiApp.Application.DocumentChanged -= OnDocumentChanged;
            uiApp.Idling += OnIdling;
            uiApp.ViewActivated += OnViewActivated;
            doc!.DocumentClosing += OnDocumentClosing;
            uiApp.Application.DocumentChanged += OnDocumentChanged;
            
            // Content is initialized before the pane is shown. OpenPane throws if the pane is not
            // found, and the catch below then skips all view-model setup while the handlers above
            // stay subscribed.
            EnergyModelGuideApplication.Instance?.EnsureContentInitialized();
            
            OpenPane(uiApp);

            // IsMetric is set before the view model receives the transaction manager and loads its
            // data in the order below.
            Global.IsMetric = GetModelUnits(_transactionManager.Document);
            var vm = EnergyModelGuideApplication.MainPageVM;
            vm.SetTransactionManager(_transactionManager);
            RevitTransactions.Instance.TransactionManager = _transactionManager;
            vm.CheckModelSize();
            vm.InitEamSettings();
            vm.InitConceptualConstructionTypes();
            vm.InitSchematicTypes();
            vm.InitBuildingTypes();
            vm.InitTree();
        }
        catch (Exception ex)
        {
            _logger.Exception($"Error executing Energy Model Guide: {ex.Message}");
        }
    }

    protected override bool CanExecuteImpl(UIApplication? uiApp, CanExecuteEventArgs args)
    {
        // The button is enabled only when there is an open UI document and energy analysis is
        // enabled in the application.
        return uiApp!.ActiveUIDocument != null && uiApp.Application.IsEnergyAnalysisEnabled;
    }

    private void OnDocumentClosing(object? sender, DocumentClosingEventArgs e)
    {
        var app = _uiApp;
        if (_transactionManager is not null)
        {
            // Detaches the closing document from the transaction manager before the pane and its
            // handlers are torn down.
            _transactionManager.Document = null;
        }
        if (app is not null)
        {
            ClosePane(app);
        }
    }
    
    private void OnDocumentChanged(object? sender, DocumentChangedEventArgs e)
    {
        var dataTypes = new List<MainPageViewModel.DataType>();
            
        // Any deletion sets all four flags, because deleted ids are not type-checked; added and
        // modified ids count only when they match the kind. For example, modifying one level
        // yields [EamSettings].
        var phaseChanged = 
            e.GetAddedElementIds().Any(id => RevitUtils.IsPhaseElement(e.GetDocument(), id)) ||
            e.GetDeletedElementIds().Any() ||
            e.GetModifiedElementIds().Any(id => RevitUtils.IsPhaseElement(e.GetDocument(), id));
        var levelsChanged = 
            e.GetAddedElementIds().Any(id => RevitUtils.IsLevelElement(e.GetDocument(), id)) ||
            e.GetDeletedElementIds().Any() ||
            e.GetModifiedElementIds().Any(id => RevitUtils.IsLevelElement(e.GetDocument(), id));
        var buildingTypeChanged =
            e.GetAddedElementIds().Any(id => RevitUtils.IsBuildingTypeElement(e.GetDocument(), id)) ||
            e.GetDeletedElementIds().Any() ||
            e.GetModifiedElementIds().Any(id => RevitUtils.IsBuildingTypeElement(e.GetDocument(), id));
        var schematicTypesChanged =
            e.GetAddedElementIds().Any(id => RevitUtils.IsSchematicTypeElement(e.GetDocument(), id)) ||
            e.GetDeletedElementIds().Any() ||
            e.GetModifiedElementIds().Any(id => RevitUtils.IsSchematicTypeElement(e.GetDocument(), id));
            
        // Phase and level changes share one EamSettings entry, so it is added once even when both
        // changed.
        if (phaseChanged || levelsChanged)
        {
            dataTypes.Add(MainPageViewModel.DataType.EamSettings);
        }

        if (buildingTypeChanged)
        {
            dataTypes.Add(MainPageViewModel.DataType.BuildingTypes);
        }

        if (schematicTypesChanged)
        {
            dataTypes.Add(MainPageViewModel.DataType.SchematicTypes);
        }
        
        var vm = EnergyModelGuideApplication.MainPageVM;
        if (vm != null)
        {
            var uiHasTreeData = vm.TreeItems.Count > 0;
            var uiHasEam = vm.EamHasBeenCreated;

            // Tree data is refreshed when the view model has tree items but no energy model, or
            // has an energy model but no tree items.
            if (uiHasTreeData != uiHasEam)
            {
                _logger.Info($"Energy model/tree mismatch detected: TreeItems={uiHasTreeData}, EamExists={uiHasEam} - scheduling tree update");
                dataTypes.Add(MainPageViewModel.DataType.TreeData);
            }
        }

        // Updates are only scheduled here; OnIdling applies them through ProcessPendingUpdates.
        if (dataTypes.Any())
        {
            _logger.Info($"Document changes detected: {string.Join(", ", dataTypes)}");
            EnergyModelGuideApplication.MainPageVM?.ScheduleDataUpdate([.. dataTypes]);
        }
    }

    private void OnViewActivated(object? sender, ViewActivatedEventArgs e)
    {
        var app = sender as UIApplication;
        if (app is not null)
        {
            // Activating a view of a document with a different title closes the pane; documents
            // are matched by title only.
            if (app?.ActiveUIDocument.Document.Title != _modelName)
            {
                ClosePane(app);
            }
        }
    }
    
    private void OnIdling(object? sender, IdlingEventArgs e)
    {
        // At most one queued transaction runs per idle event, so a queue of three drains over
        // three Idling calls.
        if (_transactionManager?.TransactionQueue.Count > 0)
        {
            _transactionManager.RunSingleTransaction();
        }

        EnergyModelGuideApplication.MainPageVM?.ProcessPendingUpdates();
    }

    private bool GetModelUnits(Document document)
    {
        var units = document.GetUnits();
        var formatOptionLength = units.GetFormatOptions(SpecTypeId.Length);
        var unitTypeId = formatOptionLength.GetUnitTypeId();
        // True when lengths display in millimeters, centimeters or meters; any other length unit,
        // such as feet, counts as imperial.
        return unitTypeId == UnitTypeId.Millimeters 
                             || unitTypeId == UnitTypeId.Centimeters 
                             || unitTypeId == UnitTypeId.Meters;
    }

    private void ClosePane(UIApplication uiApp)
    {
        // Resets the view model and hides the pane, then removes the handlers added in
        // ExecuteImpl; the DocumentClosing handler is removed from the active UI document's
        // document.
        EnergyModelGuideApplication.MainPageVM?.ResetVm();
        _dockablePane?.Hide();
        uiApp.Idling -= OnIdling;
        uiApp.ViewActivated -= OnViewActivated;
        uiApp.ActiveUIDocument.Document.DocumentClosing -= OnDocumentClosing;
        uiApp.Application.DocumentChanged -= OnDocumentChanged;
    }

    private void OpenPane(UIApplication uiApp)
    {
        // The pane is looked up by the fixed GUID in Global; a null result is logged and turned
        // into an exception with a localized message.
        var dockablePaneId = new DockablePaneId(new Guid(Global.DockablePanelGuid));
        _dockablePane = uiApp.GetDockablePane(dockablePaneId);

        if (_dockablePane is not null)
        {
            _dockablePane.Show();
        }
        else
        {
            _logger.Exception("Could not open Energy Model Guide pane");
            throw new Exception(Properties.Resources.Error_CouldNotOpenPane);
        }
    }

    private List<FPDocument> GetFpDocuments(UIApplication uiApp, Document document)
    {
        // Ids count every link instance, loaded or not, so an unloaded link leaves a gap. With
        // three links and no document on the second, the ids are 1 for the main document, then 2
        // and 4.
        var docId = 1;
        var fpDocuments = new List<FPDocument>
        {
            new()
            {
                DocumentId = docId,
                IsMainDocument = true,
                Document = document
            }
        };
        ++docId;
        var filter = new FilteredElementCollector(document);
        filter.OfClass(typeof(RevitLinkInstance));

        foreach (var element in filter)
        {
            if (element is not RevitLinkInstance rLink)
                continue;

            var doc = rLink.GetLinkDocument();
            if (doc is not null)
            {
                fpDocuments.Add(new FPDocument
                {
                    DocumentId = docId,
                    IsMainDocument = false,
                    Document = doc
                });
            }

            ++docId;
        }

        return fpDocuments;
    }
}
