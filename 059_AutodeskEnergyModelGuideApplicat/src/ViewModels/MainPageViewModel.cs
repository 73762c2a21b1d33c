/*
 * Drives a step-by-step page that reads energy settings from the open Revit document, lets the
 * user edit them, writes them back and creates the energy model, then shows that model's spaces,
 * surfaces and openings as a tree. The Init methods fill the bound collections and selected
 * indexes through RevitUtils. NextCommand advances StepIndicator until the final step, where
 * CreateEam converts display values to internal units and passes them to RevitTransactions.
 * SetTransactionManager must run before the Init and create paths, because they read
 * TransactionManager, and ResetVm detaches its events again. Document changes are batched by
 * ScheduleDataUpdate and applied later by ProcessPendingUpdates, which keeps the user's choices by
 * name across reloads; linked-model room-bounding edits are mirrored across models sharing a
 * TypeId and reach Revit only on apply.
 */
using Autodesk.EnergyModelGuide.Application.Constants;
using Autodesk.EnergyModelGuide.Application.Models;
using Autodesk.EnergyModelGuide.Application.Properties;
using Autodesk.EnergyModelGuide.Application.Revit;
using Autodesk.EnergyModelGuide.Application.Revit.Transactions;
using Autodesk.EnergyModelGuide.Application.Utils;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using Autodesk.Weave.Wpf.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.EnergyModelGuide.Application.ViewModels;

public class MainPageViewModel : BaseVM
{
	/// <summary>
	/// Static, so every instance of this view model writes to the same journal logger.
	/// </summary>
	private static readonly JournalLogger _logger = new JournalLogger();
    
    // Debouncing mechanism to prevent excessive updates
    private HashSet<DataType> _pendingDataTypes = new HashSet<DataType>();
    /// <summary>
    /// Set by ScheduleDataUpdate and cleared only after a successful ProcessPendingUpdates; the
    /// HashSet alongside it drops duplicate DataType requests, so scheduling Levels twice reloads
    /// it once.
    /// </summary>
    private bool _pendingDataUpdate = false;
    /// <summary>
    /// Reset on every schedule, so a burst of schedules keeps pushing the processing time forward
    /// rather than counting from the first request.
    /// </summary>
    private DateTime _lastUpdateScheduled = DateTime.MinValue;
    /// <summary>
    /// Minimum quiet time ProcessPendingUpdates demands, measured from the latest schedule; with
    /// schedules at 0, 300 and 600 ms, a call at 900 ms returns early (300 &lt; 500) and a call at
    /// 1100 ms proceeds.
    /// </summary>
    private const int UPDATE_DEBOUNCE_MS = 500; // 500ms debounce window
    
    // Selection preservation system
    private Dictionary<string, object> _preservedSelections = new Dictionary<string, object>();

    /// <summary>
    /// Keys for ScheduleDataUpdate; ReinitializeData maps Phases, Levels and EamSettings to the
    /// same InitEamSettings call, so those three are not reloaded independently.
    /// </summary>
    public enum DataType
    {
        Phases,
        Levels,
        BuildingTypes,
        SchematicTypes,
        ConceptualConstructionTypes,
        TreeData,
        EamSettings
    }

    /// <summary>
    /// Set from outside; IsFinalStep compares against it, so until it is assigned it stays 0 and
    /// only step 0 counts as final.
    /// </summary>
    public int FinalStepIndex { get; set; }

    public int CurrentStepIndex => StepIndicator.CurrentStepIndex;

    /// <summary>
    /// Step 1 is the lowest step the back button can reach: at step 2 this is true, at step 1 it is
    /// false.
    /// </summary>
    public bool CanMoveToPreviousStep => StepIndicator.CurrentStepIndex > 1;

    /// <summary>
    /// Needs both a step past 3 and an energy model in the document; the constructor and
    /// EnergyModelHasBeenCreated raise its change notice, because neither the step indicator nor
    /// the model notifies this property by itself.
    /// </summary>
    public bool IsViewAnalyticalVisible => StepIndicator.CurrentStepIndex > 3 && EamHasBeenCreated;

    public bool IsFinalStep => StepIndicator.CurrentStepIndex == FinalStepIndex;

	public ICommand NextCommand { get; }
	public ICommand PreviousCommand { get; }
	public ICommand ShowViewsCommand { get; }
	public ICommand LinkedModelCancelCommand { get; }
	public ICommand LinkedModelApplyCommand { get; }
	public ICommand OpenContextualHelpCommand { get; }
	public ICommand OnLinkedModelSelectionChanged { get; }

	private bool _isLinkedModelCancelEnabled = false;
	/// <summary>
	/// Enabled together with IsLinkedModelApplyEnabled by OnLinkedModelRoomBoundingChanged and
	/// disabled again by both linked-model commands once they finish.
	/// </summary>
	public bool IsLinkedModelCancelEnabled
	{
		get => _isLinkedModelCancelEnabled;
		set
		{
			_isLinkedModelCancelEnabled = value;
			OnPropertyChanged(nameof(IsLinkedModelCancelEnabled));
		}
	}

	private bool _isLinkedModelApplyEnabled = false;
	public bool IsLinkedModelApplyEnabled
	{
		get => _isLinkedModelApplyEnabled;
		set
		{
			_isLinkedModelApplyEnabled = value;
			OnPropertyChanged(nameof(IsLinkedModelApplyEnabled));
		}
	}

	private bool _showEamCreationTimeWarning = false;
	/// <summary>
	/// Set by CheckModelSize when the element count reaches the warning threshold.
	/// </summary>
	public bool ShowEamCreationTimeWarning
	{
		get => _showEamCreationTimeWarning;
		set
		{
			_showEamCreationTimeWarning = value;
			OnPropertyChanged(nameof(ShowEamCreationTimeWarning));
		}
	}

    private string _txtBlkContent;
    public string TxtBlkContent
    {
        // A null backing value is read as an empty string, so bindings never receive null.
        get => _txtBlkContent ?? string.Empty;
        set
        {
            _txtBlkContent = value;
            OnPropertyChanged(nameof(TxtBlkContent));
        }
    }

    private ObservableCollection<LinkedModel> _linkedModels;
    public ObservableCollection<LinkedModel> LinkedModels
    {
        // Created and stored on first read, so callers always get the same live collection;
        // handlers for its items are wired only by the setter.
        get => _linkedModels ?? (_linkedModels = new ObservableCollection<LinkedModel>());

        set
        {
            // Detaching from the old items before swapping keeps models that are no longer shown
            // from syncing duplicates or enabling the apply buttons.
            if (_linkedModels != null)
                foreach (LinkedModel linkedModel in _linkedModels)
                    linkedModel.IsRoomBoundingChanged -= OnLinkedModelRoomBoundingChanged;

            _linkedModels = value;

            // Each item present at assignment time gets the room-bounding handler; replacing the
            // whole collection is how the watched set changes.
            if (_linkedModels != null)
                foreach (LinkedModel model in _linkedModels)
                    model.IsRoomBoundingChanged += OnLinkedModelRoomBoundingChanged;

            OnPropertyChanged(nameof(LinkedModels));
        }
    }

    /// <summary>
    /// -1 means no linked model is selected, and SelectLinkedModelInDocument does nothing in that
    /// state.
    /// </summary>
    private int _selectedLinkedModelIndex = -1;
    public int SelectedLinkedModelIndex
    {
        get => _selectedLinkedModelIndex;
        set
        {
            _selectedLinkedModelIndex = value;
            OnPropertyChanged(nameof(SelectedLinkedModelIndex));
        }
    }

	private ObservableCollection<string> _phases;
	public ObservableCollection<string> Phases
	{
		// While the field is null the getter returns a new empty collection each time without
		// storing it, so items added to that result are not kept; assign Phases to populate it.
		get => _phases ?? new ObservableCollection<string>();
		set 
		{ 
			_phases = value; 
			OnPropertyChanged(nameof(Phases));
		}
	}

	private int _currentPhaseIndex;
	public int CurrentPhaseIndex 
	{ 
		get => _currentPhaseIndex;
		set 
		{ 
			_currentPhaseIndex = value; 
			OnPropertyChanged(nameof(CurrentPhaseIndex));
		}
	}

	private ObservableCollection<string> _levels;
	public ObservableCollection<string> Levels
	{
		get => _levels ?? new ObservableCollection<string>();
		set 
		{ 
			_levels = value; 
			OnPropertyChanged(nameof(Levels));
		}
	}

	private int _currentLevelIndex;
	public int CurrentLevelIndex 
	{ 
		get => _currentLevelIndex;
		set 
		{ 
			_currentLevelIndex = value; 
			OnPropertyChanged(nameof(CurrentLevelIndex));
		}
	}

	/// <summary>
	/// Queried from the document on every read instead of cached, so it reflects models created or
	/// deleted outside this view model; without a document it is false.
	/// </summary>
	public bool EamHasBeenCreated
	{
		get
		{
			if (TransactionManager?.Document != null)
			{
				var eam = RevitUtils.GetEnergyModel(TransactionManager.Document);
				return eam != null && eam.IsValidObject;
			}
			return false;
		}
	}

    private ObservableCollection<TreeViewItem> _treeItems;
    public ObservableCollection<TreeViewItem> TreeItems
    {
        // Same unstored-empty rule as Phases: PopulateTree assigns TreeItems before adding to it
        // for this reason.
        get => _treeItems ?? new ObservableCollection<TreeViewItem>();

        set
        {
            _treeItems = value;
            OnPropertyChanged(nameof(TreeItems));
        }
    }

    /// <summary>
    /// Picked at construction from Global.IsMetric and recomputed by InitEamSettings, so a unit
    /// change is picked up on the next initialisation.
    /// </summary>
    private string _unitsFeetOrMetres = Global.IsMetric ? Resources.UnitMetres : Resources.UnitsFeet;
    public RevitTransactionManager TransactionManager { get; set; }

    public string UnitsFeetOrMetres
    {
        get { return _unitsFeetOrMetres; }
        set
        {
            _unitsFeetOrMetres = value;
            OnPropertyChanged(nameof(UnitsFeetOrMetres));
        }
    }

    private FproEnergySettings _fproEnergySettings = new FproEnergySettings();

    /// <summary>
    /// The setter is private and the constructor subscribes to the initial instance, whose IsValid
    /// drives CanMoveToNextStep.
    /// </summary>
    public FproEnergySettings FproEnergySettings
    {
        get => _fproEnergySettings;

        private set
        {
            _fproEnergySettings = value;
            OnPropertyChanged(nameof(FproEnergySettings));
        }
    }

    // Tuple Property With Value and Step speicfied
    public Tuple<FproEnergySettings, int> LengthStepUp => Tuple.Create(FproEnergySettings, 1);
    /// <summary>
    /// Each read builds a new tuple pairing the settings with a step of +1 (LengthStepUp) or -1
    /// (LengthStepDown).
    /// </summary>
    public Tuple<FproEnergySettings, int> LengthStepDown => Tuple.Create(FproEnergySettings, -1);

    /// <summary>
    /// Holds the document value in feet as read by InitEamSettings; CreateEam writes back from
    /// AnalyticalResolutionDisplay instead, so edits are expected on the display property.
    /// </summary>
    private double _analyticalResolution;
    public double AnalyticalResolution
    {
        get => _analyticalResolution;
        set
        {
            _analyticalResolution = value;
            OnPropertyChanged(nameof(AnalyticalResolution));
        }
    }

    private double _analyticalResolutionDisplay;
    /// <summary>
    /// The user-facing value: millimetres when Global.IsMetric, otherwise the same feet value as
    /// AnalyticalResolution.
    /// </summary>
    public double AnalyticalResolutionDisplay
    {
        get => _analyticalResolutionDisplay;
        set
        {
            _analyticalResolutionDisplay = value;
            OnPropertyChanged(nameof(AnalyticalResolutionDisplay));
        }
    }

    /// <summary>
    /// In feet mode the slider runs 0.25 to 10 in 0.25 steps, giving (10 - 0.25) / 0.25 = 39
    /// intervals, or 40 positions.
    /// </summary>
    private double _analyticalResolutionTickFrequency;
    public double AnalyticalResolutionTickFrequency
    {
        get => _analyticalResolutionTickFrequency;
        set
        {
            _analyticalResolutionTickFrequency = value;
            OnPropertyChanged(nameof(AnalyticalResolutionTickFrequency));
        }
    }

    private double _minAnalyticalResolution;
    public double MinAnalyticalResolution
    {
        get => _minAnalyticalResolution;
        set
        {
            _minAnalyticalResolution = value;
            OnPropertyChanged(nameof(MinAnalyticalResolution));
        }
    }

    private double _maxAnalyticalResolution;
    public double MaxAnalyticalResolution
    {
        get => _maxAnalyticalResolution;
        set
        {
            _maxAnalyticalResolution = value;
            OnPropertyChanged(nameof(MaxAnalyticalResolution));
        }
    }

    private string _analyticalResolutionUnits;
    public string AnalyticalResolutionUnits
    {
        get => _analyticalResolutionUnits;
        set
        {
            _analyticalResolutionUnits = value;
            OnPropertyChanged(nameof(AnalyticalResolutionUnits));
        }
    }

    public List<SchematicTypes> SchematicTypes { get; set; }
    /// <summary>
    /// Mirrors FproEnergySettings.IsValid; its change notice comes from the subscription in the
    /// constructor.
    /// </summary>
    public bool CanMoveToNextStep => FproEnergySettings.IsValid;

    /// <summary>
    /// Owned for the life of this view model, so the subscription made in the constructor is never
    /// lost.
    /// </summary>
    public StepIndicatorViewModel StepIndicator { get; } = new StepIndicatorViewModel();

	public MainPageViewModel(
	)
	{
		// Forwards a step change as notices for every property computed from the step, since WPF
		// cannot see those dependencies itself.
		StepIndicator.PropertyChanged += (s, e) =>
		{
			if (e.PropertyName == nameof(StepIndicator.CurrentStepIndex))
			{
				OnPropertyChanged(nameof(CurrentStepIndex));
				OnPropertyChanged(nameof(CanMoveToPreviousStep));
				OnPropertyChanged(nameof(IsFinalStep));
				OnPropertyChanged(nameof(IsViewAnalyticalVisible));
			}
		};

		// Only the IsValid change is forwarded; other settings changes do not affect the next
		// button.
		FproEnergySettings.PropertyChanged += (s, e) =>
		{
			if (e.PropertyName == nameof(FproEnergySettings.IsValid))
			{
				OnPropertyChanged(nameof(CanMoveToNextStep));
			}
		};

		// On the final step the next button creates the energy model instead of moving on, so no
		// step past FinalStepIndex is reached through this command.
		NextCommand = new RelayCommand<object>(_ =>
		{
			if (IsFinalStep)
			{
				CreateEam();
			}
			else
			{
				StepIndicator.CurrentStepIndex++;
			}
		});

		// No lower bound check here; the binding is expected to respect CanMoveToPreviousStep,
		// which stops at step 1.
		PreviousCommand = new RelayCommand<object>(_ => StepIndicator.CurrentStepIndex--);

		// Without a document the request is logged and dropped rather than passed to RevitUtils.
		ShowViewsCommand = new RelayCommand<object>(_ =>
		{
			if (TransactionManager == null || TransactionManager.Document == null)
			{
				_logger.Exception("Transaction manager or document is not set");
				return;
			}
			RevitUtils.OpenAnalyticalViews(TransactionManager);
		});

		// Buttons are disabled after the reset, so any room-bounding change notice raised while
		// resetting models cannot leave them enabled.
		LinkedModelCancelCommand = new RelayCommand<object>(_ =>
		{
			CancelRoomBoundingChanges();
			IsLinkedModelCancelEnabled = false;
			IsLinkedModelApplyEnabled = false;
		});

		// Writes pending room-bounding edits to Revit, then disables both buttons until the next
		// edit.
		LinkedModelApplyCommand = new RelayCommand<object>(_ =>
		{
			ApplyRoomBoundingToLinkedModels();
			IsLinkedModelCancelEnabled = false;
			IsLinkedModelApplyEnabled = false;
		});

        // Fired on list selection change; it only acts when an index is selected.
        OnLinkedModelSelectionChanged = new RelayCommand<object>(_ => SelectLinkedModelInDocument());

		OpenContextualHelpCommand = new RelayCommand<string>(url => OpenContextualHelp(url));

		// Default slider range in feet before InitEamSettings replaces it with document-based or
		// metric values.
		MinAnalyticalResolution = 0.25;
		MaxAnalyticalResolution = 10;
	}

	/// <summary>
	/// Builds the settings object from the current UI state and hands it to RevitTransactions;
	/// requires valid CurrentPhaseIndex and CurrentLevelIndex, since both index their lists
	/// directly.
	/// </summary>
	public void CreateEam()
	{
		if (TransactionManager == null || TransactionManager.Document == null)
		{
			_logger.Exception("Transaction manager or document is not set");
			return;
		}

		var doc = TransactionManager.Document;
		var uiApp = TransactionManager.Application;
		// Starts from the values FproEnergySettings already holds, then overwrites the fields that
		// need document lookups or unit conversion.
		var settings = FproEnergySettings.GetEnergySettingsValues();

		// Phase and level are chosen by their display names and resolved back to element ids in
		// the document.
		settings.Phase = EnergySettingsUtils.GetPhaseId(TransactionManager.Document, Phases[CurrentPhaseIndex]);
		settings.GroundFloorLevel = EnergySettingsUtils.GetLevelId(TransactionManager.Document, Levels[CurrentLevelIndex]);
		// Converts the metric display value back to feet, so a value that round-tripped through
		// FeetToMillimeters returns to its document value; feet mode passes the display value
		// through.
		settings.AnalyticalResolution = Global.IsMetric ? EamConvert.MillimetersToFeet(AnalyticalResolutionDisplay) : AnalyticalResolutionDisplay;
		// PerimeterZone is in display units and is converted to Revit's internal length units
		// before storing.
		settings.PerimeterDepth = Utils.LengthUnitConverter.ConvertToInternalUnits(FproEnergySettings.PerimeterZone, Autodesk.Revit.DB.SpecTypeId.Length);
		settings.PerimeterIsDivided = FproEnergySettings.PerimeterZoneIsDivided;
        settings.SchematicTypeExteriorWall = FproEnergySettings.SelectedSchematicType_ExteriorWalls;
		settings.SchematicTypeInteriorWall = FproEnergySettings.SelectedSchematicType_InteriorWalls;
		settings.SchematicTypeRoof = FproEnergySettings.SelectedSchematicType_Roofs;
		settings.SchematicTypeFloor = FproEnergySettings.SelectedSchematicType_Floors;
		settings.SchematicTypeSlab = FproEnergySettings.SelectedSchematicType_Slabs;
		settings.UseDetailedElements = FproEnergySettings.UseDetailedElements;
		settings.BuildingType = EnergySettingsUtils.GetBuildingType(FproEnergySettings.SelectedBuildingType);

		// Settings are written first and creation is requested afterwards, in that order, both
		// through the same transaction manager.
		RevitTransactions.Instance.WriteEnergySettings(TransactionManager, settings);
		RevitTransactions.Instance.CreateEam(TransactionManager);
	}

	/// <summary>
	/// Reloads every document-backed field on the settings steps, resetting phase, level and
	/// linked-model choices to document defaults, which is why ProcessPendingUpdates saves
	/// selections around it.
	/// </summary>
	public void InitEamSettings()
	{
		Levels = RevitUtils.GetLevels(TransactionManager?.Document);
		Phases = RevitUtils.GetPhases(TransactionManager?.Document);
		// Unlike the neighbouring lines this dereferences TransactionManager directly, so a
		// transaction manager must be set before calling.
		CurrentPhaseIndex = RevitUtils.GetCurrentViewPhaseIndex(TransactionManager.Application.ActiveUIDocument, Phases);
		CurrentLevelIndex = RevitUtils.GetCurrentLevelIndex(TransactionManager?.Application.ActiveUIDocument, Levels);
		LinkedModels = RevitUtils.GetLinkedModelNames(TransactionManager?.Application.ActiveUIDocument);
		// The linked-model list has just been replaced, so any old index would point into a
		// different list.
		SelectedLinkedModelIndex = -1;

		// Read in feet; the display, tick, minimum and maximum below all derive from the same feet
		// values and convert together when metric.
		AnalyticalResolution = RevitUtils.GetAnalyticalResolution(TransactionManager?.Document);
		AnalyticalResolutionDisplay = Global.IsMetric ? EamConvert.FeetToMillimeters(AnalyticalResolution) : AnalyticalResolution;
		AnalyticalResolutionTickFrequency = Global.IsMetric ? EamConvert.FeetToMillimeters(0.25) : 0.25;
		MinAnalyticalResolution = Global.IsMetric ? EamConvert.FeetToMillimeters(0.25) : 0.25;
		MaxAnalyticalResolution = Global.IsMetric ? EamConvert.FeetToMillimeters(10) : 10;
		AnalyticalResolutionUnits = Global.IsMetric ? Resources.UnitMillimetres : Resources.UnitsFeet;

		UnitsFeetOrMetres = Global.IsMetric ? Resources.UnitMetres : Resources.UnitsFeet;

		FproEnergySettings.PerimeterZoneIsDivided = RevitUtils.GetPerimeterZoneIsDivided(TransactionManager?.Document);
		FproEnergySettings.PerimeterZone = RevitUtils.GetPerimeterZone(TransactionManager?.Document);
		FproEnergySettings.UseDetailedElements = RevitUtils.GetUseDetailedElements(TransactionManager?.Document);
		// The document stores a fraction and the UI uses whole percent, truncated: 0.405 becomes
		// 40, not 41.
		FproEnergySettings.ConceptualMassPercentageGlazing = (int) (RevitUtils.GetConceptualMassPercentageGlazing(TransactionManager?.Document) * 100);
	}

	/// <summary>
	/// Building type names come first so the current index can be looked up against that same list.
	/// </summary>
	public void InitBuildingTypes()
	{
		FproEnergySettings.BuildingTypes = RevitUtils.GetBuildingTypes(TransactionManager?.Document);
		FproEnergySettings.SelectedBuildingType = RevitUtils.GetCurrentBuildingTypeIndex(TransactionManager?.Application.ActiveUIDocument, FproEnergySettings.BuildingTypes);
	}

	public void InitConceptualConstructionTypes()
	{
		var allTypes = RevitUtils.GetConceptualConstructionTypes(TransactionManager?.Document);
	}

    /// <summary>
    /// Fills one list and one current choice per construction type in ten repeated blocks, all
    /// drawn from the single SchematicTypes list read here.
    /// </summary>
    public void InitSchematicTypes()
    {
		SchematicTypes = RevitUtils.GetSchematicTypes(TransactionManager?.Document);

        // For each construction type, the first call filters the valid names and the second picks
        // the document's current one; the collection is set before the selection so the selection
        // has a list to match.
        var validSchematicTypes = SchematicTypesUtils.GetSchematicTypesForConstructionType(SchematicTypes, ConstructionType.Roof);
        var selectedSchematicType = SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(SchematicTypes, ConstructionType.Roof);
        FproEnergySettings.SchematicTypes_Roofs = new ObservableCollection<string>(validSchematicTypes);
        FproEnergySettings.SelectedSchematicType_Roofs = selectedSchematicType;

        validSchematicTypes = SchematicTypesUtils.GetSchematicTypesForConstructionType(SchematicTypes, ConstructionType.ExteriorWall);
        selectedSchematicType = SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(SchematicTypes, ConstructionType.ExteriorWall);
        FproEnergySettings.SchematicTypes_ExteriorWalls = new ObservableCollection<string>(validSchematicTypes);
        FproEnergySettings.SelectedSchematicType_ExteriorWalls = selectedSchematicType;

        validSchematicTypes = SchematicTypesUtils.GetSchematicTypesForConstructionType(SchematicTypes, ConstructionType.InteriorWall);
        selectedSchematicType = SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(SchematicTypes, ConstructionType.InteriorWall);
        FproEnergySettings.SchematicTypes_InteriorWalls = new ObservableCollection<string>(validSchematicTypes);
        FproEnergySettings.SelectedSchematicType_InteriorWalls = selectedSchematicType;

        validSchematicTypes = SchematicTypesUtils.GetSchematicTypesForConstructionType(SchematicTypes, ConstructionType.UndergroundWall);
        selectedSchematicType = SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(SchematicTypes, ConstructionType.UndergroundWall);
        FproEnergySettings.SchematicTypes_UndergroundWalls = new ObservableCollection<string>(validSchematicTypes);
        FproEnergySettings.SelectedSchematicType_UndergroundWalls = selectedSchematicType;

        validSchematicTypes = SchematicTypesUtils.GetSchematicTypesForConstructionType(SchematicTypes, ConstructionType.Ceiling);
        selectedSchematicType = SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(SchematicTypes, ConstructionType.Ceiling);
        FproEnergySettings.SchematicTypes_Ceilings = new ObservableCollection<string>(validSchematicTypes);
        FproEnergySettings.SelectedSchematicType_Ceilings = selectedSchematicType;

        validSchematicTypes = SchematicTypesUtils.GetSchematicTypesForConstructionType(SchematicTypes, ConstructionType.Floor);
        selectedSchematicType = SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(SchematicTypes, ConstructionType.Floor);
        FproEnergySettings.SchematicTypes_Floors = new ObservableCollection<string>(validSchematicTypes);
        FproEnergySettings.SelectedSchematicType_Floors = selectedSchematicType;

        validSchematicTypes = SchematicTypesUtils.GetSchematicTypesForConstructionType(SchematicTypes, ConstructionType.Slab);
        selectedSchematicType = SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(SchematicTypes, ConstructionType.Slab);
        FproEnergySettings.SchematicTypes_Slabs = new ObservableCollection<string>(validSchematicTypes);
        FproEnergySettings.SelectedSchematicType_Slabs = selectedSchematicType;

        validSchematicTypes = SchematicTypesUtils.GetSchematicTypesForConstructionType(SchematicTypes, ConstructionType.Door);
        selectedSchematicType = SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(SchematicTypes, ConstructionType.Door);
        FproEnergySettings.SchematicTypes_Doors = new ObservableCollection<string>(validSchematicTypes);
        FproEnergySettings.SelectedSchematicType_Doors = selectedSchematicType;

        // The glazing properties are fed from the ExteriorWindow construction type.
        validSchematicTypes = SchematicTypesUtils.GetSchematicTypesForConstructionType(SchematicTypes, ConstructionType.ExteriorWindow);
        selectedSchematicType = SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(SchematicTypes, ConstructionType.ExteriorWindow);
        FproEnergySettings.SchematicTypes_Glazing = new ObservableCollection<string>(validSchematicTypes);
        FproEnergySettings.SelectedSchematicType_Glazing = selectedSchematicType;

        validSchematicTypes = SchematicTypesUtils.GetSchematicTypesForConstructionType(SchematicTypes, ConstructionType.Skylight);
        selectedSchematicType = SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(SchematicTypes, ConstructionType.Skylight);
        FproEnergySettings.SchematicTypes_Skylights = new ObservableCollection<string>(validSchematicTypes);
        FproEnergySettings.SelectedSchematicType_Skylights = selectedSchematicType;
    }

    /// <summary>
    /// Schedule data update with debouncing to prevent excessive refreshes
    /// </summary>
    /// <param name="dataTypes">Types of data to update</param>
    public void ScheduleDataUpdate(params DataType[] dataTypes)
    {
        // Types accumulate across calls until processed, so separate requests for Levels and
        // BuildingTypes are handled in one pass.
        foreach (var dataType in dataTypes)
        {
            _pendingDataTypes.Add(dataType);
        }
        
        _pendingDataUpdate = true;
        // Marks the start of a fresh 500 ms quiet window; processing is not triggered from here,
        // so ProcessPendingUpdates has to be called again later.
        _lastUpdateScheduled = DateTime.Now;
        _logger.Info($"Scheduled data update: {string.Join(", ", dataTypes)}");
    }

    /// <summary>
    /// Process pending data updates after debounce window
    /// </summary>
    public void ProcessPendingUpdates()
    {
        // Nothing happens without pending work or a document; the pending state is kept, so a
        // later call after a document is set still runs it.
        if (!_pendingDataUpdate || _pendingDataTypes.Count == 0 || TransactionManager?.Document == null)
            return;

        var now = DateTime.Now;
        // Returns early inside the debounce window without clearing anything, so the caller can
        // simply try again.
        if ((now - _lastUpdateScheduled).TotalMilliseconds < UPDATE_DEBOUNCE_MS)
            return;

        try
        {
            _logger.Info($"Processing pending data updates: {string.Join(", ", _pendingDataTypes)}");
            
            // 1. Preserve current selections before ANY reinitialization
            PreserveCurrentSelections();
            
            // 2. CRITICAL: Reinitialize ALL data types but WITHOUT losing selections
            // This ensures we have complete data sets before restoration
            foreach (var dataType in _pendingDataTypes)
            {
                // Each pending type reloads its data; Phases and Levels both pending means
                // InitEamSettings runs twice, once per entry.
                ReinitializeData(dataType);
            }
            
            // 3. Now restore selections to the fully populated collections
            RestorePreservedSelections();
            
            // Cleared only after all three stages complete; if an exception reaches the catch
            // below, the pending types stay queued and the next call retries them.
            _pendingDataUpdate = false;
            _pendingDataTypes.Clear();
        }
        catch (Exception ex)
        {
            // Logged rather than rethrown so a failed refresh does not break the caller.
            _logger.Exception($"Error processing pending data updates: {ex.Message}");
        }
    }

    /// <summary>
    /// Preserve current selections for all combo boxes
    /// </summary>
    private void PreserveCurrentSelections()
    {
        // Starts empty so values from an earlier pass cannot be restored into this one.
        _preservedSelections.Clear();
        
        try
        {
            // Preserve phase selection
            if (CurrentPhaseIndex >= 0 && CurrentPhaseIndex < Phases.Count)
            {
                // Stored by name, not index, because a reload can reorder or insert items; for
                // phases "A", "B" with "B" selected, a reload to "X", "A", "B" restores index 2.
                _preservedSelections["CurrentPhase"] = Phases[CurrentPhaseIndex];
            }
            
            // Preserve level selection
            if (CurrentLevelIndex >= 0 && CurrentLevelIndex < Levels.Count)
            {
                _preservedSelections["CurrentLevel"] = Levels[CurrentLevelIndex];
            }
            
            // Preserve building type selection
            if (FproEnergySettings.SelectedBuildingType >= 0 && FproEnergySettings.SelectedBuildingType < FproEnergySettings.BuildingTypes?.Count)
            {
                // If BuildingTypes is null, comparing with a null Count is false, so nothing is
                // preserved and no restore is attempted.
                _preservedSelections["SelectedBuildingType"] = FproEnergySettings.BuildingTypes[FproEnergySettings.SelectedBuildingType];
            }
            
            // Preserve schematic type selections - store the actual selected string values
            _preservedSelections["SelectedSchematicType_Roofs"] = FproEnergySettings.SelectedSchematicType_Roofs;
            // Schematic selections are strings already and are saved without range checks; null or
            // empty values are skipped later on restore.
            _preservedSelections["SelectedSchematicType_ExteriorWalls"] = FproEnergySettings.SelectedSchematicType_ExteriorWalls;
            _preservedSelections["SelectedSchematicType_InteriorWalls"] = FproEnergySettings.SelectedSchematicType_InteriorWalls;
            _preservedSelections["SelectedSchematicType_UndergroundWalls"] = FproEnergySettings.SelectedSchematicType_UndergroundWalls;
            _preservedSelections["SelectedSchematicType_Ceilings"] = FproEnergySettings.SelectedSchematicType_Ceilings;
            _preservedSelections["SelectedSchematicType_Floors"] = FproEnergySettings.SelectedSchematicType_Floors;
            _preservedSelections["SelectedSchematicType_Slabs"] = FproEnergySettings.SelectedSchematicType_Slabs;
            _preservedSelections["SelectedSchematicType_Doors"] = FproEnergySettings.SelectedSchematicType_Doors;
            _preservedSelections["SelectedSchematicType_Glazing"] = FproEnergySettings.SelectedSchematicType_Glazing;
            _preservedSelections["SelectedSchematicType_Skylights"] = FproEnergySettings.SelectedSchematicType_Skylights;
            
            _logger.Info($"Preserved {_preservedSelections.Count} selections");
        }
        catch (Exception ex)
        {
            _logger.Exception($"Error preserving selections: {ex.Message}");
        }
    }

    /// <summary>
    /// Reinitialize data for specific type without losing current context
    /// </summary>
    private void ReinitializeData(DataType dataType)
    {
        try
        {
            // Unknown DataType values fall through with no reload but are still logged as
            // reinitialised.
            switch (dataType)
            {
                case DataType.Phases:
                case DataType.Levels:
                case DataType.EamSettings:
                    InitEamSettings();
                    break;
                    
                case DataType.BuildingTypes:
                    InitBuildingTypes();
                    break;
                    
                case DataType.SchematicTypes:
                    InitSchematicTypes();
                    break;
                    
                case DataType.ConceptualConstructionTypes:
                    InitConceptualConstructionTypes();
                    break;
                    
                // Rebuilds the tree from the current energy model, or clears it if there is none.
                case DataType.TreeData:
                    InitTree();
                    break;
            }
            
            _logger.Info($"Reinitialized {dataType}");
        }
        catch (Exception ex)
        {
            _logger.Exception($"Error reinitializing {dataType}: {ex.Message}");
        }
    }

    /// <summary>
    /// Restore preserved selections after wholesale data regeneration
    /// </summary>
    private void RestorePreservedSelections()
    {
        try
        {
            object preservedPhase, preservedLevel, preservedBuildingType;
            
            // Restore phase selection
            if (_preservedSelections.TryGetValue("CurrentPhase", out preservedPhase) && preservedPhase is string phaseString)
            {
                // IndexOf compares names exactly; a renamed phase is treated as missing and goes
                // to the fallback.
                var newPhaseIndex = Phases.IndexOf(phaseString);
                if (newPhaseIndex >= 0)
                {
                    CurrentPhaseIndex = newPhaseIndex;
                    _logger.Info($"Restored phase selection: '{phaseString}'");
                }
                else
                {
                    // Fall back to API active view detection, then first available
                    CurrentPhaseIndex = RevitUtils.GetCurrentViewPhaseIndex(TransactionManager.Application.ActiveUIDocument, Phases);
                    // Fallback order is the active view's phase, then the first phase, and -1 only
                    // remains when the list is empty; the log below then prints "None".
                    if (CurrentPhaseIndex == -1 && Phases.Count > 0)
                    {
                        CurrentPhaseIndex = 0; // First available phase
                    }
                    _logger.Info($"Phase '{phaseString}' not found, fell back to: '{(CurrentPhaseIndex >= 0 ? Phases[CurrentPhaseIndex] : "None")}'");
                }
            }
            
            // Restore level selection
            if (_preservedSelections.TryGetValue("CurrentLevel", out preservedLevel) && preservedLevel is string levelString)
            {
                // Same name-then-fallback chain as phases, using the active level and then the
                // first level.
                var newLevelIndex = Levels.IndexOf(levelString);
                if (newLevelIndex >= 0)
                {
                    CurrentLevelIndex = newLevelIndex;
                    _logger.Info($"Restored level selection: '{levelString}'");
                }
                else
                {
                    // Fall back to API active level detection, then first available
                    CurrentLevelIndex = RevitUtils.GetCurrentLevelIndex(TransactionManager.Application.ActiveUIDocument, Levels);
                    if (CurrentLevelIndex == -1 && Levels.Count > 0)
                    {
                        CurrentLevelIndex = 0; // First available level
                    }
                    _logger.Info($"Level '{levelString}' not found, fell back to: '{(CurrentLevelIndex >= 0 ? Levels[CurrentLevelIndex] : "None")}'");
                }
            }
            
            // Restore building type selection
            if (_preservedSelections.TryGetValue("SelectedBuildingType", out preservedBuildingType) && preservedBuildingType is string buildingTypeString)
            {
                // A null BuildingTypes list yields -1 and takes the fallback path.
                var newBuildingTypeIndex = FproEnergySettings.BuildingTypes?.IndexOf(buildingTypeString) ?? -1;
                if (newBuildingTypeIndex >= 0)
                {
                    FproEnergySettings.SelectedBuildingType = newBuildingTypeIndex;
                    _logger.Info($"Restored building type selection: '{buildingTypeString}'");
                }
                else
                {
                    // Fall back to API active building type detection
                    FproEnergySettings.SelectedBuildingType = RevitUtils.GetCurrentBuildingTypeIndex(TransactionManager.Application.ActiveUIDocument, FproEnergySettings.BuildingTypes);
                    // Unlike phase and level, there is no first-item fallback, so the index is
                    // whatever GetCurrentBuildingTypeIndex returns.
                    _logger.Info($"Building type '{buildingTypeString}' not found, fell back to index: {FproEnergySettings.SelectedBuildingType}");
                }
            }
            
            // Helper function to restore schematic type selection
            void RestoreSchematicTypeSelection(string key, ObservableCollection<string> collection, Action<string> setter)
            {
                object preserved;
                // Keys with no saved value, or a null or empty one, leave that selection as
                // InitSchematicTypes set it.
                if (_preservedSelections.TryGetValue(key, out preserved) && preserved is string selectionString && !string.IsNullOrEmpty(selectionString))
                {
                    if (collection?.Contains(selectionString) == true)
                    {
                        setter(selectionString);
                        _logger.Info($"Restored {key}: '{selectionString}'");
                    }
                    else
                    {
                        // Use first available if original not found
                        var fallback = collection?.FirstOrDefault();
                        // A saved name missing from the refreshed list falls back to the first
                        // entry, or null when the list is empty or null.
                        setter(fallback);
                        _logger.Info($"{key} '{selectionString}' not found, fell back to: '{fallback ?? "None"}'");
                    }
                }
            }
            
            // Restore schematic type selections using helper function
            RestoreSchematicTypeSelection("SelectedSchematicType_Roofs", FproEnergySettings.SchematicTypes_Roofs, value => FproEnergySettings.SelectedSchematicType_Roofs = value);
            RestoreSchematicTypeSelection("SelectedSchematicType_ExteriorWalls", FproEnergySettings.SchematicTypes_ExteriorWalls, value => FproEnergySettings.SelectedSchematicType_ExteriorWalls = value);
            RestoreSchematicTypeSelection("SelectedSchematicType_InteriorWalls", FproEnergySettings.SchematicTypes_InteriorWalls, value => FproEnergySettings.SelectedSchematicType_InteriorWalls = value);
            RestoreSchematicTypeSelection("SelectedSchematicType_UndergroundWalls", FproEnergySettings.SchematicTypes_UndergroundWalls, value => FproEnergySettings.SelectedSchematicType_UndergroundWalls = value);
            RestoreSchematicTypeSelection("SelectedSchematicType_Ceilings", FproEnergySettings.SchematicTypes_Ceilings, value => FproEnergySettings.SelectedSchematicType_Ceilings = value);
            RestoreSchematicTypeSelection("SelectedSchematicType_Floors", FproEnergySettings.SchematicTypes_Floors, value => FproEnergySettings.SelectedSchematicType_Floors = value);
            RestoreSchematicTypeSelection("SelectedSchematicType_Slabs", FproEnergySettings.SchematicTypes_Slabs, value => FproEnergySettings.SelectedSchematicType_Slabs = value);
            RestoreSchematicTypeSelection("SelectedSchematicType_Doors", FproEnergySettings.SchematicTypes_Doors, value => FproEnergySettings.SelectedSchematicType_Doors = value);
            RestoreSchematicTypeSelection("SelectedSchematicType_Glazing", FproEnergySettings.SchematicTypes_Glazing, value => FproEnergySettings.SelectedSchematicType_Glazing = value);
            RestoreSchematicTypeSelection("SelectedSchematicType_Skylights", FproEnergySettings.SchematicTypes_Skylights, value => FproEnergySettings.SelectedSchematicType_Skylights = value);
            
            _logger.Info("Completed selection restoration");
        }
        catch (Exception ex)
        {
            _logger.Exception($"Error restoring selections: {ex.Message}");
        }
    }

	/// <summary>
	/// Public entry point for ReinitializeData's TreeData case; the same tree is also rebuilt when
	/// the energy model is created.
	/// </summary>
	public void InitTree()
	{
        PopulateTree();
	}

	/// <summary>
	/// Each call adds the two event handlers without removing earlier ones; ResetVm is what
	/// detaches them, so call it before assigning another manager.
	/// </summary>
	public void SetTransactionManager(RevitTransactionManager transactionManager)
	{
		TransactionManager = transactionManager;
		TransactionManager.EnergyModelCreated += EnergyModelHasBeenCreated;
		TransactionManager.AnalyticalViewsCreated += AnalyticalViewsCreated;
	}

	/// <summary>
	/// Converts raw ids to ElementIds and replaces, rather than extends, the active document's
	/// selection.
	/// </summary>
	public void SelectElement(List<long> ids)
	{
		var eleIds = new List<Autodesk.Revit.DB.ElementId>();
		foreach (var id in ids)
		{
			eleIds.Add(new Autodesk.Revit.DB.ElementId(id));
		}

        // With no transaction manager the selection call is skipped entirely.
        TransactionManager?.Application.ActiveUIDocument.Selection.SetElementIds(eleIds);
	}

	/// <summary>
	/// Returns the view model to a detached state: events unhooked, queued refreshes and saved
	/// selections dropped, tree emptied and the wizard set to step 0.
	/// </summary>
	public void ResetVm()
	{
        if (TransactionManager != null)
        {
            TransactionManager.EnergyModelCreated -= EnergyModelHasBeenCreated;
            TransactionManager.AnalyticalViewsCreated -= AnalyticalViewsCreated;
        }
        
        // Clear debouncing state
        _pendingDataUpdate = false;
        // Dropping queued work here means a ProcessPendingUpdates call after reset has nothing to
        // run.
        _pendingDataTypes.Clear();
        _preservedSelections.Clear();

        TransactionManager = null;
        TreeItems = new ObservableCollection<TreeViewItem>();
        // Step 0 is below the lowest step the back button can reach, so this acts as a start
        // state.
        StepIndicator.CurrentStepIndex = 0;
    }

    /// <summary>
    /// Highlights the chosen linked model's instance in Revit through SelectElement, passing a
    /// one-item id list.
    /// </summary>
    public void SelectLinkedModelInDocument()
    {
        // Don't do anything if index is -1 (no selection)
        if (SelectedLinkedModelIndex < 0)
            return;

        // The collection expression builds a single-element list from the selected model's element
        // id.
        SelectElement(
            [LinkedModels[SelectedLinkedModelIndex].Id.Value]);
    }

    /// <summary>
    /// Writes edited room-bounding flags to Revit once per TypeId, since every model in a group is
    /// kept equal by OnLinkedModelRoomBoundingChanged; for three rows over two types, at most two
    /// writes occur.
    /// </summary>
    public void ApplyRoomBoundingToLinkedModels()
    {
        // Safety check
        if (LinkedModels == null || LinkedModels.Count == 0)
            return;

        // Group linked models by their TypeId to find duplicates
        var groupedModels = LinkedModels.GroupBy(m => m.TypeId).ToList();

        // Process each group to apply changes once per physical model
        foreach (var group in groupedModels)
        {
            // Get the first item in the group to check current state
            var firstModel = group.First();

            // The group's first row stands for the whole group; the live Revit value is compared
            // so unchanged types cause no write.
            var linkedModel = RevitUtils.GetLinkedModelByTypeId(TransactionManager?.Application.ActiveUIDocument, firstModel.TypeId);
            bool currentValue = RevitUtils.IsRoomBoundingEnabled(TransactionManager?.Application.ActiveUIDocument, linkedModel);

            // Only apply if the value has changed
            if (currentValue != firstModel.IsRoomBounding)
                RevitUtils.SetRoomBounding(TransactionManager, linkedModel, firstModel.IsRoomBounding);
        }
    }

    /// <summary>
    /// Discards pending edits by reading each type's real room-bounding state from Revit and
    /// copying it onto every row sharing that TypeId.
    /// </summary>
    public void CancelRoomBoundingChanges()
    {
        // Safety check
        if (LinkedModels == null || LinkedModels.Count == 0)
            return;

        // Group linked models by their TypeId to handle duplicates together
        var groupedModels = LinkedModels.GroupBy(m => m.TypeId).ToList();

        // Reset each unique model to its actual state in Revit
        foreach (var group in groupedModels)
        {
            // Duplicates share one Revit type, so one lookup per group is enough to reset all its
            // rows.
            var firstModel = group.First();
            var linkedModel = RevitUtils.GetLinkedModelByTypeId(TransactionManager?.Application.ActiveUIDocument, firstModel.TypeId);
            bool actualValue = RevitUtils.IsRoomBoundingEnabled(TransactionManager?.Application.ActiveUIDocument, linkedModel);

            // Apply the actual value to all duplicates in this group
            foreach (var model in group)
                model.IsRoomBounding = actualValue;
        }
    }

    /// <summary>
    /// Counts model elements to decide whether to warn that creation may be slow.
    /// </summary>
    public void CheckModelSize()
    {
        long numElements = RevitUtils.GetNumberOfModelElements(TransactionManager?.Document);

        // The threshold is inclusive: 99,999 elements shows no warning, 100,000 does.
        ShowEamCreationTimeWarning = numElements >= 100000;
    }

    /// <summary>
    /// Handler attached in SetTransactionManager; it opens the analytical views when the manager
    /// reports them created.
    /// </summary>
    void AnalyticalViewsCreated()
    {
        RevitUtils.OpenAnalyticalViews(TransactionManager);
    }
    
    /// <summary>
    /// After creation, the views are opened, the tree is rebuilt from the new model, and the
    /// analytical view button is re-evaluated, since EamHasBeenCreated has no change notice of its
    /// own.
    /// </summary>
    void EnergyModelHasBeenCreated()
    {
        RevitUtils.OpenAnalyticalViews(TransactionManager);
        PopulateTree();
        OnPropertyChanged(nameof(IsViewAnalyticalVisible));
    }
    
    /// <summary>
    /// Builds two root nodes: spaces (by level and by type) and surfaces (by surface type, by
    /// opening type and by level); a missing or invalid energy model yields an empty tree.
    /// </summary>
    private void PopulateTree()
    {
        ///Populate tree
        var energyModel = RevitUtils.GetEnergyModel(TransactionManager?.Document);
        // An energy model deleted in Revit can still be referenced but is no longer a valid
        // object, so both checks are needed before reading its contents.
        if (energyModel == null || !energyModel.IsValidObject)
        {
            TreeItems = new ObservableCollection<TreeViewItem>();
            _logger.Info("Energy model not found - cleared tree view");
            return;
        }

        // Spaces are grouped by the display text of their level parameter, and each level's key
        // becomes a node name.
        var spaces = energyModel.GetAnalyticalSpaces();
        var roomBoundingModels = LinkedModels?.Where(lm => lm.IsRoomBounding).Select(m => m.Name).ToList();
        var validBoundingLinksName = roomBoundingModels;

        var spaceTypes = spaces.GroupBy(x => x.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.ROOM_LEVEL_ID).AsValueString());
        TreeItems = new ObservableCollection<TreeViewItem>();

        // tree for spaces
        TreeViewItem spacesGroup = new TreeViewItem { Name = Resources.AnalyticalSpaces, Children = new ObservableCollection<TreeViewItem>(), CanBeSelected = false };
        // Children[0] is the level group and Children[1] the type group; the code below relies on
        // that order when filling them.
        TreeViewItem spaceLevelGroup = new TreeViewItem { Name = Resources.Levels, Children = new ObservableCollection<TreeViewItem>(), CanBeSelected = false };
        TreeViewItem spaceTypeGroup = new TreeViewItem { Name = Resources.Types, Children = new ObservableCollection<TreeViewItem>(), CanBeSelected = false };
        spacesGroup.Children.Add(spaceLevelGroup);
        spacesGroup.Children.Add(spaceTypeGroup);
        // populate space properties
        spacesGroup.Children[1].Children = EamSpaceAndSurfaceUtils.GetSpacesByType(spaces, string.Empty);

        // Each level node lists its spaces by name with their element id, so selecting a node can
        // point back to the Revit element.
        foreach (var spaceType in spaceTypes)
        {
            TreeViewItem spaceLevel = new TreeViewItem { Name = spaceType.Key.ToString(), Children = new ObservableCollection<TreeViewItem>() };
            foreach (var space in spaceType)
            {
                var childItem = new TreeViewItem { Name = space.Name, Id = space.Id.Value };
                spaceLevel.Children.Add(childItem);
            }
            // The level node is added under Children[0], the level group added first above.
            spacesGroup.Children[0]?.Children?.Add(spaceLevel);
        }

        // tree for surfaces
        var surfaces = energyModel.GetAnalyticalSurfaces();

        // Get surface properties
        List<TreeViewItem> surfaceProps = new List<TreeViewItem>();

        // Each surface takes its level name from the space it bounds; a surface with no space gets
        // a null level and is left out of the level grouping below.
        foreach (var surface in surfaces)
        {
            var space = surface.GetAnalyticalSpace();
            var levelName = space?.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.ROOM_LEVEL_ID)?.AsValueString();

            surfaceProps.Add(new TreeViewItem
            {
                Name = surface.Name,
                Id = surface.Id.Value,
                LevelId = levelName,
                SurfaceType = EamSpaceAndSurfaceUtils.GetLocalizedSurfaceType(surface.Type)
            });
        }

        // Get opening properties
        var openings = energyModel.GetAnalyticalOpenings();

        List<TreeViewItem> openingProps = new List<TreeViewItem>();

        // Openings find their level through their host surface and then its space, so a missing
        // surface or space gives a null level name.
        foreach (var opening in openings)
        {
            var surface = opening.GetAnalyticalSurface();
            var space = surface?.GetAnalyticalSpace();
            var levelName = space?.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.ROOM_LEVEL_ID)?.AsValueString();

            openingProps.Add(new TreeViewItem
            {
                Name = opening.Name,
                Id = opening.Id.Value,
                LevelId = levelName,
                SurfaceType = EamSpaceAndSurfaceUtils.GetLocalizedOpeningType(opening.Type)
            });
        }

        // Create main surfaces group
        TreeViewItem surfacesGroup = new TreeViewItem
        {
            Name = Resources.AnalyticalSurfaces,
            Children = new ObservableCollection<TreeViewItem>(),
            CanBeSelected = false
        };

        // Create sub-groups for surface types, opening types, and levels
        TreeViewItem surfaceTypeGroup = new TreeViewItem
        {
            Name = Resources.SurfaceTypeGroup,
            Children = new ObservableCollection<TreeViewItem>(),
            CanBeSelected = false
        };
        // Added in the order surface types, opening types, levels, which is the order they appear
        // under the surfaces root.
        surfacesGroup.Children.Add(surfaceTypeGroup);

        TreeViewItem openingTypeGroup = new TreeViewItem
        {
            Name = Resources.OpeningTypeGroup,
            Children = new ObservableCollection<TreeViewItem>(),
            CanBeSelected = false
        };
        surfacesGroup.Children.Add(openingTypeGroup);

        TreeViewItem surfaceLevelGroup = new TreeViewItem
        {
            Name = Resources.Levels,
            Children = new ObservableCollection<TreeViewItem>(),
            CanBeSelected = false
        };
        surfacesGroup.Children.Add(surfaceLevelGroup);

        // Populate surfaces by type
        surfaceTypeGroup.Children = EamSpaceAndSurfaceUtils.GetSurfacesByType(surfaceProps);
        
        // Populate openings by type
        openingTypeGroup.Children = EamSpaceAndSurfaceUtils.GetOpeningsByType(openingProps);

        // Populate surfaces by level
        var levelGroups = surfaceProps.GroupBy(x => x.LevelId);
        // Surfaces are regrouped by level name; openings are not included in the level grouping.
        foreach (var levelGroup in levelGroups)
        {
            // Surfaces whose level could not be found form a null-key group and are skipped rather
            // than shown under an unnamed node.
            if (levelGroup.Key == null) continue;

            TreeViewItem levelNode = new TreeViewItem 
            { 
                Name = levelGroup.Key.ToString(), 
                Children = new ObservableCollection<TreeViewItem>() 
            };

            foreach (var surface in levelGroup)
            {
                levelNode.Children.Add(surface);
            }

            surfaceLevelGroup.Children?.Add(levelNode);
        }

        // Add both main groups
        TreeItems.Add(spacesGroup);
        // The tree exists only as these two roots; TreeItems was assigned a stored collection
        // earlier in this method, so these adds are kept.
        TreeItems.Add(surfacesGroup);

    }

    /// <summary>
    /// Keeps every row with the changed row's TypeId at the same value, then enables apply and
    /// cancel so the user can commit or discard the edit.
    /// </summary>
    private void OnLinkedModelRoomBoundingChanged(LinkedModel changedModel, bool newValue)
    {
        // Find all other models that share the same TypeId
        var relatedModels = LinkedModels?.Where(m => m.TypeId == changedModel.TypeId && m != changedModel).ToList();

        // Update all related models to match the new value
        if (relatedModels != null)
        {
            // The changed row itself is excluded; only its duplicates are updated here.
            foreach (var model in relatedModels)
                model.IsRoomBounding = newValue;
        }

        // Either button is enabled even when the new value matches Revit;
        // ApplyRoomBoundingToLinkedModels skips writes for unchanged types.
        IsLinkedModelApplyEnabled = true;
        IsLinkedModelCancelEnabled = true;
    }

    /// <summary>
    /// Opens help content for the given id; a null or empty id posts a debug warning and returns
    /// without launching anything.
    /// </summary>
    private void OpenContextualHelp(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Context ID should not be null", "Sample Developer", "2025/11/11");
            return;
        }
        // The id is passed as-is with the ChmFile help type to ContextualHelp, which Launch then
        // opens.
        ContextualHelp contextualHelp = new ContextualHelp(ContextualHelpType.ChmFile, id);
        contextualHelp.Launch();
    }
}
