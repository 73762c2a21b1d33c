/*
 * Keeps a sizing table of candidate profiles in step with the bound selection of sizable elements
 * and with overridable flow, roughness, density and viscosity inputs. BindSizableSelection hooks
 * the selection; when its Elements change, each element is subscribed, the shape mode is taken
 * from the first element, flow and roughness aggregates are pushed into the inputs, and a table
 * rebuild is requested. Input and element changes are routed to the recalculate handler through
 * RaiseRecalculate and RaiseRebuildTable, while RebuildTable and RecalculateTableCells do the
 * document-based work. Subclasses provide the abstract inputs and filter and call Init to wire
 * them.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement;
using System.Collections.Generic;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using System.Windows.Input;
using Autodesk.Weave.Wpf.Commands;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels;

public abstract class ActiveSizingPanel : SizingPanel
{
    private readonly RecalculateTableCellsHandler _recalculateHandler;
    private readonly ApplySelectionHandler _applyHandler;

    private SizableSelection? _sizable;
    /// <summary>
    /// Holds the exact list that received OnElementPropertyChanged, so those elements can be
    /// unhooked even after the selection's Elements have been replaced.
    /// </summary>
    private IReadOnlyList<ISizableElement> _subscribedElements = Array.Empty<ISizableElement>();

    public abstract WithUnit<OverridableValue<double, AggregatedValue>> Flow { get; }
    public abstract WithUnit<OverridableValue<double, AggregatedValue>> Roughness { get; }
    public abstract WithUnit<IOverridableValue<double>> Density { get; }
    public abstract WithUnit<IOverridableValue<double>> Viscosity { get; }
    public abstract SizeFilter Filter { get; }
    public abstract string Subtitle { get; }

    protected ActiveSizingPanel()
    {
        _recalculateHandler = new RecalculateTableCellsHandler(this);
        _applyHandler = new ApplySelectionHandler(this);
        // The Apply state is refreshed from the selection count and the selected row whenever
        // either changes.
        Apply = new ApplyButtonState(new RelayCommand<object?>(_ => _applyHandler.Raise()));
        Table = new SizeTable();
        Table.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(SizeTable.SelectedRow))
                Apply.Update(AppliableSelection.Count, Table.SelectedRow);
        };
        SwapDimensionsCommand = new RelayCommand<object?>(_ =>
        {
            // Swapping width and height has no meaning for round profiles; debug builds assert
            // here and release builds simply ignore the command.
            if (IsCircularProfile)
            {
                Debug.Assert(!IsCircularProfile, "Cannot swap dimensions on circle");
                return;
            }

            // The selected profile is captured before swapping so the table can reselect its
            // swapped counterpart after refiltering.
            var previous = Table.SelectedRow?.Profile;
            Filter.SwapDimensions();
            Table.RefreshFilter(Filter);
            if (previous is not null)
                Table.SelectMatchingSwapped(previous);
            DimensionsSwapped?.Invoke();
        });
    }

    /// <summary>
    /// Falls back to an empty list when no selection is bound.
    /// </summary>
    public IReadOnlyList<ISizableElement> AppliableSelection =>
        _sizable?.Elements ?? Array.Empty<ISizableElement>();

    public SizeTable Table { get; }
    public ICommand SwapDimensionsCommand { get; }

    public event Action? DimensionsSwapped;
    public virtual bool ShowDensityViscosityRows => true;
    public virtual bool ShowNominalSizeColumn => false;

    /// <summary>
    /// Starts as rectangular until a non-empty selection supplies the first element's profile type.
    /// </summary>
    private Type _shapeMode = typeof(RectangularProfile);

    public Type ShapeMode
    {
        get => _shapeMode;
        set
        {
            if (_shapeMode == value)
                return;
            _shapeMode = value;
            // Subtitle and IsCircularProfile both depend on the shape, so both are notified as
            // well.
            OnPropertyChanged(nameof(ShapeMode));
            OnPropertyChanged(nameof(Subtitle));
            OnPropertyChanged(nameof(IsCircularProfile));
        }
    }

    public bool IsCircularProfile => _shapeMode == typeof(CircularProfile);

    public string? FrictionWarnings
    {
        get
        {
            var parts = new List<string>(2);
            // Values at or below 1e-9 count as zero; for example, density 0 with viscosity 0.001
            // yields only the density warning, two warnings are joined by a newline, and null
            // means no warning.
            if (Viscosity.Model.Value <= 1e-9)
                parts.Add(Resource.Warning_ViscosityZero);

            if (Density.Model.Value <= 1e-9)
                parts.Add(Resource.Warning_DensityZero);

            return parts.Count > 0 ? string.Join("\n", parts) : null;
        }
    }

    /// <summary>
    /// Kept out of the constructor because it uses the abstract inputs the subclass supplies;
    /// calling it twice would attach every handler twice.
    /// </summary>
    protected void Init()
    {
        WireRecalculateOnEffectiveChange(Flow);
        WireRecalculateOnEffectiveChange(Roughness);
        WireRecalculateOnEffectiveChange(Density);
        WireRecalculateOnEffectiveChange(Viscosity);
        // Density and viscosity refresh the warning text in addition to the recalculation wired
        // above.
        Density.Model.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(IOverridableValue<>.Value))
                OnPropertyChanged(nameof(FrictionWarnings));
        };
        Viscosity.Model.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(IOverridableValue<>.Value))
                OnPropertyChanged(nameof(FrictionWarnings));
        };
        // Filter changes only refilter existing rows; no cell recalculation is needed.
        Filter.Changed += () => Table.RefreshFilter(Filter);
    }

    public void InitializeData(Document doc)
    {
        RecalculateTableCells(doc);
        Table.RefreshFilter(Filter);
    }

    public void BindUnitSettings(UnitSettingsView view)
    {
        // The comparer reads view.Units through a lambda, and it is re-applied when the units
        // change so the flow carrier compares at the new display accuracy.
        var comparer = DisplayAccuracyComparer.Create(() => view.Units, Flow.Unit);
        Flow.Model.UnderridingValueCarrier.SetValuesEqualComparer(comparer);
        view.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(UnitSettingsView.Units))
                Flow.Model.UnderridingValueCarrier.SetValuesEqualComparer(comparer);
        };
    }

    public void BindSizableSelection(SizableSelection sizable)
    {
        // The old selection and its element subscriptions are released first so they stop driving
        // this panel.
        if (_sizable is not null)
            _sizable.PropertyChanged -= OnSizableChanged;
        UnsubscribeFromElements();

        _sizable = sizable;
        if (_sizable is not null)
            _sizable.PropertyChanged += OnSizableChanged;
        // Element subscriptions are not made here; they are made once the selection raises an
        // Elements change.
        Apply.Update(_sizable?.Elements.Count ?? 0, Table.SelectedRow);
    }

    private void OnSizableChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(SizableSelection.Elements))
            return;
        if (_sizable is null)
            return;

        var elements = AppliableSelection;

        // Unhooking the old list before hooking the new one keeps an element present in both lists
        // from being subscribed twice.
        UnsubscribeFromElements();
        _subscribedElements = elements;
        foreach (var element in elements)
            element.PropertyChanged += OnElementPropertyChanged;

        // An empty selection leaves shape, aggregates and table rows as they were, and only the
        // Apply state is updated.
        if (elements.Count > 0)
        {
            // The first element decides the shape even when the selection mixes shapes.
            ShapeMode = elements[0].Profile.GetType();
            PushAggregations();
            RaiseRebuildTable();
        }

        Apply.Update(AppliableSelection.Count, Table.SelectedRow);
    }

    private void UnsubscribeFromElements()
    {
        foreach (var element in _subscribedElements)
            element.PropertyChanged -= OnElementPropertyChanged;
        _subscribedElements = Array.Empty<ISizableElement>();
    }

    /// <summary>
    /// Generic so it accepts both the aggregated and the plain overridable inputs; only Value
    /// changes trigger a recalculation.
    /// </summary>
    private void WireRecalculateOnEffectiveChange<M>(WithUnit<M> value)
        where M : IOverridableValue<double>
    {
        value.Model.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(IOverridableValue<double>.Value))
                RaiseRecalculate();
        };
    }

    protected virtual void PushAggregations()
    {
        // Each element's own value is passed to the underriding carrier, which turns the list into
        // the input's aggregate.
        Flow.Model.UnderridingValueCarrier.Update(AppliableSelection.Select(e => e.Flow).ToList());
        Roughness.Model.UnderridingValueCarrier.Update(AppliableSelection.Select(e => e.Roughness).ToList());
    }
    
    protected virtual void OnElementPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // Changes to profile or size lists alter the set of rows, so the table is rebuilt
            // rather than recalculated.
            case nameof(ISizableElement.Profile):
            case nameof(ISizableElement.PreferredSizes):
            case nameof(ISizableElement.PossibleSizes):
            case nameof(ISizableElement.NominalSizes):
                RaiseRebuildTable();
                break;
            case nameof(ISizableElement.Flow):
                // Flow and roughness changes only refresh the matching aggregate.
                Flow.Model.UnderridingValueCarrier.Update(AppliableSelection.Select(e => e.Flow).ToList());
                break;
            case nameof(ISizableElement.Roughness):
                Roughness.Model.UnderridingValueCarrier.Update(AppliableSelection.Select(e => e.Roughness).ToList());
                break;
        }
    }

    public void CreateExternalEvents()
    {
        _recalculateHandler.CreateEvent();
        _applyHandler.CreateEvent();
    }

    public void RaiseRecalculate() => _recalculateHandler.Raise();
    public void RaiseRebuildTable() => _recalculateHandler.RaiseRebuild();

    public void RebuildTable(Document doc)
    {
        // Rows are populated first, then their cells are computed, then the filter is applied.
        Table.Populate(ComputeTableSizes(), ComputeTableNominalSizes());
        RecalculateTableCells(doc);
        Table.RefreshFilter(Filter);
    }

    public void LoadProfiles(List<Profile> profiles)
    {
        // Given profiles get empty warning lists and no nominal sizes, and no cells are calculated
        // here.
        Table.Populate(
            profiles.Select(p => (p, new List<Warning>())).ToList(),
            nominalSizes: null);
        Table.RefreshFilter(Filter);
    }

    private List<(Profile Profile, List<Warning> Warnings)> ComputeTableSizes()
    {
        if (AppliableSelection.Count == 0)
            return new List<(Profile, List<Warning>)>();

        // Preferred sizes of all elements are grouped by profile with their warnings merged
        // without duplicates; element A with (P1,[w1]) and B with (P1,[w1,w2]),(P2,[]) give
        // (P1,[w1,w2]) and (P2,[]).
        var preferred = AppliableSelection.SelectMany(e => e.PreferredSizes).ToList();

        var grouped = preferred
            .GroupBy(p => p.Item1)
            .Select(g => (g.Key, g.SelectMany(s => s.Item2).Distinct().ToList()))
            .ToList();

        // Starting from All and intersecting every element's PossibleSizes keeps only sizes that
        // each element allows.
        var constraint = AppliableSelection
            .Select(e => e.PossibleSizes)
            .Aggregate((SizeConstraint)new SizeConstraint.All(), (a, b) => a.Intersect(b));

        var tableSizes = constraint switch
        {
            SizeConstraint.All => grouped,
            SizeConstraint.Restricted restricted =>
                grouped.Where(p => restricted.Sizes.Any(rp => rp.Item1.SameSize(p.Item1))).ToList(),
            _ => grouped
        };
        return tableSizes;
    }

    private IReadOnlyDictionary<Profile, Profile?> ComputeTableNominalSizes()
    {
        var nominal = new Dictionary<Profile, Profile?>();
        // When elements share a key, the element later in the selection wins.
        foreach (var elem in AppliableSelection)
        foreach (var (key, value) in elem.NominalSizes)
            nominal[key] = value;
        return nominal;
    }

    public void RecalculateTableCells(Document doc)
    {
        var calc = new SizingCalculatorWrapper(doc, new SizingOptions
        {
            ProfileType = ConvertProfile(ShapeMode),
            Viscosity = Viscosity.Model.Value,
            Density = Density.Model.Value,
            Roughness = Roughness.Model.Value,
            DomainType = this switch
            {
                DuctSizingPanel => ConnectorDomainType.HvacDuct,
                PipeSizingPanel => ConnectorDomainType.PipeSegment,
                _ => DbgWarn.AndReturn(ConnectorDomainType.HvacDuct, "unexpected impelementation")
            }
        });
        
        // Cells are computed with the effective flow, whether it comes from the override or the
        // aggregate.
        Table.Recalculate(calc, Flow.Model.Value);
        Table.RefreshFilter(Filter);
    }

    /// <summary>
    /// Maps a profile type to the connector shape; an unknown type yields rectangular with a debug
    /// warning.
    /// </summary>
    internal static ConnectorProfileType ConvertProfile(Type type) => type switch
    {
        _ when type == typeof(CircularProfile) => ConnectorProfileType.Round,
        _ when type == typeof(OvalProfile) => ConnectorProfileType.Oval,
        _ when type == typeof(RectangularProfile) => ConnectorProfileType.Rectangular,
        _ => DbgWarn.AndReturn(ConnectorProfileType.Rectangular, "unexpected profile")
    };
}
