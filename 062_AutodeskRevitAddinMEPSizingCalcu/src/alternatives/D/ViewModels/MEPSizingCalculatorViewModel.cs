/*
 * Builds a table of rectangular duct sizes from a Revit document, computes each size's velocity
 * and friction at the chosen flow, and shows them through a filtered collection view whose filter
 * reads the constraint properties. Changing a limit or toggle rebuilds the filter and clears both
 * result caches. Changing the flow raises an external event, so the recalculation runs inside
 * Revit's API context and then refreshes the filter. A map from each size to its nearest smaller
 * sizes lets the "ignore strictly larger" mode hide a size whenever a smaller one also passes.
 * InitializeData must run before Units changes, because the Units setter iterates AllDuctData.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using Autodesk.Weave.Wpf.Commands;
using System.Windows.Data;
using System.Collections.Generic;
using Autodesk.Revit.DB.Mechanical;
using System.Windows.Input;


namespace Autodesk.Revit.Addin.MEPSizingCalculator.alternatives.D.ViewModels;


public class MEPSizingCalculatorViewModel : BaseViewModel
{
    /// <summary>
    /// Absolute slack used in the width, height and ratio checks, so a size sitting exactly on a
    /// limit still passes despite rounding; for example, a width computed as 0.08333333333 passes a
    /// minimum of 1.0/12.
    /// </summary>
    public const double tolerance = 1e-9;

    private Units _Units = new(UnitSystem.Imperial);
    /// <summary>
    /// Starting values only: UpdateDocument overwrites density and viscosity from the document's
    /// DuctSettings before any calculator is built.
    /// </summary>
    private double _airDensity = 1.2;
    private double _airViscosity = 0.000018;
    private bool _couldApply;

    private List<string> _referenceToSelected = [];
    private bool _isIgnoreStrictlyLarger;
    private double _widthConstraintMin = (1.0/12);
    private double _widthConstraintMax = 2.0;
    private double _heightConstraintMin = (1.0/12);
    private double _heightConstraintMax = 2.0;
    private double _ratioConstraintMin = 0.3;
    private double _ratioConstraintMax = 4.0;
    private double _velocityConstraint = 1.0;
    private double _frictionConstraint = 1.0;
    private double _flowConstraint = 1.0;
    private bool _isFrictionEnabled = true;
    private bool _isVelocityEnabled = true;
    private bool _isWidthRestricted = true;
    private bool _isHeightRestricted = true;
    private bool _isRatioRestricted = true;
    private ObservableCollection<DuctData> _allDuctData;
    private ICollectionView _filteredDuctData;
    private DuctData? _selectedDuctData;
    /// <summary>
    /// Rebuilt by RecalulateLowerBounds whenever the rows change; HasStrictlySmallerSolution
    /// indexes it directly, so every row must have an entry.
    /// </summary>
    private Dictionary<DuctData, HashSet<DuctData>> _greatestLowerBoundMap = new();
    /// <summary>
    /// Both caches are keyed by row and are valid only for one set of constraints and one set of
    /// rows, so each refresh and each collection change discards them.
    /// </summary>
    private Dictionary<DuctData, bool> _filterCache = new();
    private Dictionary<DuctData, bool> _boundedCache = new();

    public RecalculateTableCells RecalculateTableCellsHandler;
    public ApplySelection ApplySelectionHandler;
    public ICommand ApplyCommand { get; }

    public MEPSizingCalculatorViewModel()
    {
        RecalculateTableCellsHandler = new(this);
        ApplySelectionHandler = new(this);
        // The command's can-execute test always returns true; whether applying makes sense is
        // exposed separately through CouldApply.
        ApplyCommand = new RelayCommand<object?>(_ => ApplySelectionHandler.exEvent.Raise(), _ => true);
    }

    public void InitializeData(Document document)
    {
        // A new calculator is built here, so it uses the density and viscosity set at this moment.
        var sizingCalculator = CreateSizingCalculator(document);

        AllDuctData = new ObservableCollection<DuctData>(sizingCalculator.GetDuctSizes().Select(r=>new DuctData{Profile=r}));
        // Each single Add or Remove on the collection triggers a full rebuild of the map and the
        // caches.
        AllDuctData.CollectionChanged += (s, e) =>
        {
            RecalulateLowerBounds();
            _filterCache = [];
            _boundedCache = [];
        };

        // The map must exist before the first filter run, or the lookup in
        // HasStrictlySmallerSolution throws for rows that are missing from it.
        RecalulateLowerBounds();
        _filterCache = [];
        _boundedCache = [];

        FilteredDuctData = CollectionViewSource.GetDefaultView(AllDuctData);
        // Fills velocity and friction and also refreshes the filter; the RefreshFilter call below
        // repeats that refresh.
        RecalculateTableCells(document);
        RefreshFilter();
    }

    /// <summary>
    /// Air properties are read first so the calculator built inside InitializeData uses them; Units
    /// is set last because its setter loops over rows that only exist after InitializeData.
    /// </summary>
    public void UpdateDocument(Document doc)
    {
        AirDensity = DuctSettings.GetDuctSettings(doc).AirDensity;
        AirViscosity = DuctSettings.GetDuctSettings(doc).AirDynamicViscosity;
        InitializeData(doc);
        Units = doc.GetUnits();
    }

    public SizingCalculatorWrapper CreateSizingCalculator(Document document)
    {
        var sizingOptions = new SizingOptions
        {
            ProfileType = ConnectorProfileType.Rectangular,
            Viscosity = AirViscosity,
            Density = AirDensity
        };
        var sizingCalculator = new SizingCalculatorWrapper(document, sizingOptions);
        return sizingCalculator;

    }
    public Units Units
    {
        get => _Units;
        set
        {
            // Runs only on a real change. It re-raises the unit-dependent constraint properties so
            // their displays reformat; the ratio limits are not re-raised.
            if (SetProperty<Units>(ref _Units, value))
            {
                OnPropertyChanged(nameof(FlowConstraint));
                OnPropertyChanged(nameof(FrictionConstraint));
                OnPropertyChanged(nameof(VelocityConstraint));
                OnPropertyChanged(nameof(WidthConstraintMin));
                OnPropertyChanged(nameof(WidthConstraintMax));
                OnPropertyChanged(nameof(HeightConstraintMin));
                OnPropertyChanged(nameof(HeightConstraintMax));
                foreach(DuctData ductData in AllDuctData)
                {
                    ductData.RefreshUnits();
                }
                FilteredDuctData?.Refresh();
            }
        }
    }

    public double AirDensity
    {
        get => _airDensity;
        set
        {
            SetProperty<double>(ref _airDensity, value);
        }
    }
    public double AirViscosity
    {
        get => _airViscosity;
        set
        {
            SetProperty<double>(ref _airViscosity, value);
        }
    }

    public List<string> ReferenceToSelected
    {
        get => _referenceToSelected;
        set
        {
            // Only assigning a different list reaches CouldApplyUpdate; changing the current list
            // in place does not pass through this setter.
            if (SetProperty<List<string>>(ref _referenceToSelected, value))
            {
                CouldApplyUpdate();
            }
        }
    }

    #region Calculator Parameters
    public bool CouldApply
    {
        get => _couldApply;
        private set
        {
            SetProperty(ref _couldApply ,value);
        }
    }

    private void CouldApplyUpdate()
    {
        // Both conditions must hold: ApplySelection needs at least one stored reference and a
        // chosen size to write.
        CouldApply = _referenceToSelected.Count > 0 && SelectedDuctData != null;
    }

    public double WidthConstraintMin
    {
        get => _widthConstraintMin;
        set
        {
            // Like each limit and toggle below, this re-filters only when the value actually
            // changed.
            if (SetProperty<double>(ref _widthConstraintMin, value))
                RefreshFilter();
        }
    }

    public double WidthConstraintMax
    {
        get => _widthConstraintMax;
        set
        {
            if (SetProperty<double>(ref _widthConstraintMax, value))
                RefreshFilter();
        }
    }

    public double HeightConstraintMin
    {
        get => _heightConstraintMin;
        set
        {
            if (SetProperty<double>(ref _heightConstraintMin, value))
                RefreshFilter();
        }
    }

    public double HeightConstraintMax
    {
        get => _heightConstraintMax;
        set
        {
            if (SetProperty<double>(ref _heightConstraintMax, value))
                RefreshFilter();
        }
    }

    public double RatioConstraintMin 
    {
        get => _ratioConstraintMin;
        set
        {
            if (SetProperty<double>(ref _ratioConstraintMin, value))
                RefreshFilter();
        }
    }
    
    public double RatioConstraintMax 
    {
        get => _ratioConstraintMax;
        set
        {
            if (SetProperty<double>(ref _ratioConstraintMax, value))
                RefreshFilter();
        }
    }

    public double VelocityConstraint
    {
        get => _velocityConstraint;
        set
        {
            if (SetProperty<double>(ref _velocityConstraint, value))
                RefreshFilter();
        }
    }

    public double FrictionConstraint
    {
        get => _frictionConstraint;
        set
        {
            if (SetProperty<double>(ref _frictionConstraint, value))
                RefreshFilter();
        }
    }

    public double FlowConstraint
    {
        get => _flowConstraint;
        set
        {
            if (SetProperty<double>(ref _flowConstraint, value))
            {
                // A new flow changes every row's velocity and friction, which needs a Document, so
                // the work is queued; the handler then calls RecalculateTableCells, which
                // refreshes the filter.
                RecalculateTableCellsHandler.exEvent.Raise();
            }
        }
    }
    
    public bool IsFrictionEnabled
    {
        get => _isFrictionEnabled;
        set
        {
            if (SetProperty<bool>(ref _isFrictionEnabled, value))
                RefreshFilter();
        }
    }
    
    public bool IsVelocityEnabled
    {
        get => _isVelocityEnabled;
        set
        {
            if (SetProperty<bool>(ref _isVelocityEnabled, value))
                RefreshFilter();
        }
    }

    public bool IsWidthRestricted
    {
        get => _isWidthRestricted;
        set
        {
            if (SetProperty(ref _isWidthRestricted, value))
                RefreshFilter();
        }
    }

    public bool IsHeightRestricted
    {
        get => _isHeightRestricted;
        set
        {
            if (SetProperty(ref _isHeightRestricted, value))
                RefreshFilter();
        }
    }

    public bool IsRatioRestricted
    {
        get => _isRatioRestricted;
        set
        {
            if (SetProperty(ref _isRatioRestricted, value))
                RefreshFilter();
        }
    }

    public bool IsIgnoreStrictlyLarger
    {
        get => _isIgnoreStrictlyLarger;
        set
        {
            if(SetProperty(ref _isIgnoreStrictlyLarger, value))
                RefreshFilter();
        }
    }
    #endregion Calculator Parameters
    
    public void RefreshFilter()
    {
        // Returns early until InitializeData has created both the rows and the view.
        if (FilteredDuctData == null) return;
        if (AllDuctData == null) return;

        _filterCache = [];
        _boundedCache = [];

        // Assigning a new predicate makes the view evaluate every item again. The two warnings
        // only report a mismatch, and the item is still filtered.
        FilteredDuctData.Filter = item =>
        {
            if (item is DuctData ductData)
            {
                if (!AllDuctData.Contains(ductData))
                    Application.PostInHouseDbgWarn("view out of sync with source");
                if (!GreatestLowerBoundMap.ContainsKey(ductData))
                    Application.PostInHouseDbgWarn("view out of sync with cache");
                // A row is shown when it passes the constraints and, in ignore mode, no chain of
                // smaller neighbours reaches a passing row; for example, with sizes 1x1 and 1x2
                // both passing, only 1x1 stays visible.
                return FilterDuctDataWithCache(ductData) &&
                    !(IsIgnoreStrictlyLarger && HasStrictlySmallerSolution(ductData));
            }
            return false;
        };
    }

    /// <summary>
    /// Generates a map for each datapoint to every datapoint that is strictly
    /// smaller than it but that does not have any datapoint between them.
    ///
    /// This map represents a Bipartite directed graph from larger to smaller connection data points.
    /// </summary>
    private void RecalulateLowerBounds()
    {
        _greatestLowerBoundMap = [];

        // Rows are grouped by width and then by height; rows with identical width and height share
        // one list and get the same edges.
        var bins1 = AllDuctData.GroupBy(dd => dd.Profile.Width).ToDictionary(g => g.Key, g => g.GroupBy(dd => dd.Profile.Height).ToDictionary(c => c.Key, d => d.ToList()));
        var sortedWidthKeys = bins1.Keys.OrderBy(w => w).ToArray();
        // A sorted height set for each width supports the range lookup used for left neighbours.
        var bins1Heights = bins1.ToDictionary(kvp => kvp.Key, kvp => new SortedSet<double>(kvp.Value.Keys));
        for (int wi = 0; wi < sortedWidthKeys.Length; wi++)
        {
            var w = sortedWidthKeys[wi];
            var sortedHeightKeys = bins1[w].Keys.OrderBy(h => h).ToArray();
            for (int hi = 0; hi < sortedHeightKeys.Length; hi++)
            {
                var h = sortedHeightKeys[hi];
                foreach (var dd in bins1[w][h])
                {
                    _greatestLowerBoundMap[dd] = [];
                    //bottom
                    if (hi > 0)
                    {
                        // Links the row to every row of the same width at the next smaller height.
                        _greatestLowerBoundMap[dd].UnionWith(bins1[w][sortedHeightKeys[hi-1]]);
                    }
                    //left
                    if (wi > 0)
                    {
                        var prevHeights = bins1Heights[sortedWidthKeys[wi - 1]];
                        // Links the row to the next smaller width at the largest height not above
                        // h. With width 1 heights {0.5, 1.5}, row 2x1.0 links to 1x0.5, while row
                        // 2x0.4 gets no left link because 0.5 > 0.4.
                        if (prevHeights.Any() && prevHeights.Min <= h)
                        {
                            var range = prevHeights.GetViewBetween(prevHeights.Min, h);
                            var updown =  range.Max;
                            _greatestLowerBoundMap[dd].UnionWith(bins1[sortedWidthKeys[wi - 1]][updown]);
                        }
                    }
                }
            }
        }
    }

    public ObservableCollection<DuctData>? AllDuctData
    {
        get => _allDuctData;
        private set => SetProperty(ref _allDuctData, value);
    }

    public ICollectionView? FilteredDuctData
    {
        get => _filteredDuctData;
        private set => SetProperty(ref _filteredDuctData, value);
    }
    
    public DuctData? SelectedDuctData
    {
        get => _selectedDuctData;
        set
        {
            if (SetProperty(ref _selectedDuctData, value))
            {
                CouldApplyUpdate();
            }
        }
    }

    /// <summary>
    /// Graph of every currently visible data point's edges to the
    /// closest visible vertexes below it. Note that those vertexes
    /// may be hidden but then it creates edges to points that are yet smaller.
    /// </summary>
    public Dictionary<DuctData, HashSet<DuctData>> GreatestLowerBoundMap => _greatestLowerBoundMap;
    public Dictionary<DuctData, bool> FilterCache => _filterCache;
    public Dictionary<DuctData, bool> BoundedCache => _boundedCache;

    private bool FilterDuctData(DuctData ductData)
    {
        // Each enabled test must pass. Friction and velocity only have upper limits and use no
        // tolerance. Because && binds tighter than ||, each range check reads as "not restricted,
        // or min and max both hold".
        if (!IsFrictionEnabled || ductData.Friction <= _frictionConstraint)
            if (!IsVelocityEnabled || ductData.Velocity <= _velocityConstraint)
                if (!IsWidthRestricted || _widthConstraintMin <= ductData.Profile.Width + tolerance && ductData.Profile.Width <= _widthConstraintMax + tolerance)
                    if (!IsHeightRestricted || _heightConstraintMin <= ductData.Profile.Height + tolerance && ductData.Profile.Height <= _heightConstraintMax + tolerance)
                        return (!IsRatioRestricted || _ratioConstraintMin <= ductData.Profile.Ratio + tolerance && ductData.Profile.Ratio <= _ratioConstraintMax + tolerance);
        return false;
    }

    /// <summary>
    /// Returns results from cache if available, otherwise calculates and caches them.
    /// </summary>
    private bool FilterDuctDataWithCache(DuctData ductData)
    {
        // Memoised per row until the next refresh, because the view and the recursive search below
        // both ask about the same rows.
        if (FilterCache.TryGetValue(ductData, out bool result))
            return result;
        result = FilterDuctData(ductData);
        FilterCache[ductData] = result;
        return result;
    }

    /// <summary>
    /// Checks if at least one bi-graph descendant passes the FilterDuctData filter.
    /// This indicates that the true lower bound of the FilterDuctData boundary
    /// is at a smaller data point.
    /// </summary>
    private bool HasStrictlySmallerSolution(DuctData ductData)
    {
        if(BoundedCache.TryGetValue(ductData, out bool result))
            return result;
        // Each edge goes to a smaller width or height, so the recursion ends; a row with no edges
        // yields false. The lazy Select lets Any stop at the first true, and BoundedCache ensures
        // each row is searched at most once per refresh.
        result = _greatestLowerBoundMap[ductData]
            .Select(dd => FilterDuctDataWithCache(dd) || HasStrictlySmallerSolution(dd))
            .Any(x=>x);  //terminal node, bottom left of the filter box.
        BoundedCache[ductData] = result;
        return result;
    }
    
    public void RecalculateTableCells(Document doc)
    {
        // A fresh calculator evaluates each row at the current FlowConstraint; the filter is
        // refreshed afterwards because the friction and velocity limits depend on these values.
        var sizingCalculator = CreateSizingCalculator(doc);

        foreach(var ductData in AllDuctData)
        {
            ductData.Velocity = sizingCalculator.Velocity(FlowConstraint, ductData.Profile);
            ductData.Friction = sizingCalculator.Friction(FlowConstraint, ductData.Profile);
        }
        RefreshFilter();
    }

    /// <summary>
    /// Recalculate the collection of col/row types while preserving the ones already collected.
    /// </summary>
    public void RecalculateTableRows(Document doc)
    {

        var sizingCalculator = CreateSizingCalculator(doc);
        var newdata = new List<DuctData>(sizingCalculator.GetDuctSizes().Select(r => new DuctData { Profile = r }));

        // Rows are matched with Contains, so which existing rows are kept depends on how DuctData
        // defines equality.
        var remove = _allDuctData.Where(ad=>!newdata.Contains(ad)).ToList();
        foreach(var dd in remove)
        {
            // Each removal and addition fires CollectionChanged, which rebuilds the map and clears
            // the caches every time.
            _allDuctData.Remove(dd);
        }
        foreach(var dd in newdata)
        {
            if (!_allDuctData.Contains(dd))
                _allDuctData.Add(dd);
        }

        RecalculateTableCells(doc);
        // Raised explicitly because the collection and view instances are unchanged, even though
        // their contents changed.
        OnPropertyChanged(nameof(AllDuctData));
        OnPropertyChanged(nameof(FilteredDuctData));
    }
    
    
    /// <summary>
    /// True for a duct whose type shape is rectangular, and for a fabrication part with exactly two
    /// connectors that are both rectangular; any other element, including null, gives false.
    /// </summary>
    public static bool CanApply(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Element element)
    {
        if (element is Autodesk.Revit.DB.Mechanical.Duct duct)
        {
            if (doc.GetElement(duct.GetTypeId()) is Autodesk.Revit.DB.MEPCurveType type)
            {
                return type.Shape == Autodesk.Revit.DB.ConnectorProfileType.Rectangular;
            }
        }
        else if (element is Autodesk.Revit.DB.FabricationPart part)
        {
            if (part.ConnectorManager.Connectors.Size == 2)
            {
                return part.ConnectorManager.Connectors.Cast<Autodesk.Revit.DB.Connector>().All(c => c.Shape == Autodesk.Revit.DB.ConnectorProfileType.Rectangular);
            }
        }
        return false;
    }
}
