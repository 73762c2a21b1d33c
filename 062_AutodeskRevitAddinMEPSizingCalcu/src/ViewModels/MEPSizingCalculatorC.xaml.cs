/*
 * View model for a rectangular duct sizing window. The constructor gives the unit converters the
 * Revit document, builds a sizing calculator limited to rectangular profiles, and loads its design
 * sizes as rows wrapped in the default collection view. A flow change recomputes each row's
 * velocity and friction before refiltering. Other constraint and checkbox changes only refilter,
 * and every refilter ends by recomputing highlight flags. The filter lambda reads the constraint
 * fields each time it runs, so these fields are shared state between the setters and the view.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Autodesk.Revit.Addin.MEPSizingCalculator.Converters;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;
using Autodesk.Weave.Wpf.Commands;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

public partial class MEPSizingCalculatorC
{
    /// <summary>
    /// Starting limits; the filter and highlights compare them directly with profile dimensions and
    /// the computed velocity and friction, so they must share those values' units.
    /// </summary>
    double _widthConstraint = 2;
    double _heightConstraint = 2;
    double _velocityConstraint = 1;
    double _frictionConstraint = 1;
    double _flowConstraint = 1;

    bool _isFrictionEnabled = true;
    bool _isVelocityEnabled = true;
    bool _isWidthRestricted = true;
    bool _isHeightRestricted = true;
    bool _isHeightLessThanOrEqualToWidth = false;
    bool _isRestrictShowOnlySmallestWidth = false;

    /// <summary>
    /// A highlight threshold is (1 - factor) × limit: with 0.5 and a velocity limit of 1, any
    /// velocity above 0.5 is highlighted.
    /// </summary>
    double _highlightSafetyFactor = 0.5;

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns true only when the value actually changed, so the setters below run their refresh
    /// just once per real change; Equals also compares boxed values such as doubles.
    /// </summary>
    protected virtual bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
    {
        if (Equals(backingStore, value))
            return false;

        backingStore = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    public ICommand ApplyCommand { get; }
    public ICommand CancelCommand { get; }

    readonly SizingCalculatorWrapper _sizingCalculator;
    readonly Document _document;

    public string WindowTitle => $"Rectangular Duct Sizing (Prototype C)";
    public string WidthConstraintLabel => "Restrict Width (less than or equal to)";
    public string HeightConstraintLabel => "Restrict Height (less than or equal to)";
    /// <summary>
    /// Read by DataGridSetupBehaviorC to decide whether the seventh column is bound or removed.
    /// </summary>
    public bool ShowEfficiencyColumn => true; // Prototype C always shows efficiency
    public string RatioColumnPath => "Profile.RatioNorm"; // Prototype C table uses Profile.RatioNorm
    public Document Document => _document;

    public double WidthConstraint
    {
        get => _widthConstraint;
        set
        {
            if (SetProperty(ref _widthConstraint, value))
                RefreshFilter();
        }
    }

    public double HeightConstraint
    {
        get => _heightConstraint;
        set
        {
            if (SetProperty(ref _heightConstraint, value))
                RefreshFilter();
        }
    }

    public double VelocityConstraint
    {
        get => _velocityConstraint;
        set
        {
            if (SetProperty(ref _velocityConstraint, value))
                RefreshFilter();
        }
    }

    public double FrictionConstraint
    {
        get => _frictionConstraint;
        set
        {
            if (SetProperty(ref _frictionConstraint, value))
                RefreshFilter();
        }
    }

    /// <summary>
    /// The flow is the only input to the per-row calculations, so rows must be recomputed before
    /// the filter compares their velocity and friction again.
    /// </summary>
    public double FlowConstraint
    {
        get => _flowConstraint;
        set
        {
            if (SetProperty(ref _flowConstraint, value))
            {
                RefreshTable();
                RefreshFilter();
            }
        }
    }

    public bool IsFrictionEnabled
    {
        get => _isFrictionEnabled;
        set
        {
            if (SetProperty(ref _isFrictionEnabled, value))
                RefreshFilter();
        }
    }

    public bool IsVelocityEnabled
    {
        get => _isVelocityEnabled;
        set
        {
            if (SetProperty(ref _isVelocityEnabled, value))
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

    public bool IsHeightLessThanOrEqualToWidth
    {
        get => _isHeightLessThanOrEqualToWidth;
        set
        {
            if (SetProperty(ref _isHeightLessThanOrEqualToWidth, value))
                RefreshFilter();
        }
    }

    public bool IsRestrictShowOnlySmallestWidth
    {
        get => _isRestrictShowOnlySmallestWidth;
        set
        {
            if (SetProperty(ref _isRestrictShowOnlySmallestWidth, value))
                RefreshFilter();
        }
    }

    /// <summary>
    /// Changes only the highlight flags; which rows pass the filter is unaffected.
    /// </summary>
    public double HighlightSafetyFactor
    {
        get => _highlightSafetyFactor;
        set
        {
            if (SetProperty(ref _highlightSafetyFactor, value))
                RefreshStyle();
        }
    }

    public ObservableCollection<DuctDataC>? AllDuctData
    {
        get => _allDuctData;
        private set => SetProperty(ref _allDuctData, value);
    }
    ObservableCollection<DuctDataC>? _allDuctData;

    /// <summary>
    /// The default view is shared by every binding to the same collection, so the filter set on it
    /// applies wherever AllDuctData is displayed through that view.
    /// </summary>
    public ICollectionView? FilteredDuctData
    {
        get => _filteredDuctData;
        private set => SetProperty(ref _filteredDuctData, value);
    }
    ICollectionView? _filteredDuctData;

    /// <summary>
    /// The converters' Document is assigned through the type names, so each converter instance
    /// reads whichever document was set last.
    /// </summary>
    public MEPSizingCalculatorC(Document document)
    {
        _document = document;

        // Set Document for unit conversion converters
        FrictionUnitConverter.Document = document;
        LengthUnitConverter.Document = document;
        VelocityUnitConverter.Document = document;
        FlowUnitConverter.Document = document;

        var options = new SizingOptions
        {
            ProfileType = ConnectorProfileType.Rectangular
        };

        _sizingCalculator = new SizingCalculatorWrapper(document, options);

        ApplyCommand = new RelayCommand<object>(_ => OnApply(), _ => CanApply());
        CancelCommand = new RelayCommand<object>(_ => OnCancel());

        // The rows exist before the XAML loads, and DataContext is set last, which raises
        // DataContextChanged so the grid behavior can bind its columns.
        InitializeData();
        InitializeComponent();

        DataContext = this;

        // Note: DataGrid column setup is now handled via DataContextChanged event
        // or can be called manually after DataContext is set
    }


    private void InitializeData()
    {
        // OfType drops any design size that is not a RectangularProfile.
        var oneLineDuct = _sizingCalculator.GetDesignDuctSizes().OfType<RectangularProfile>();
        AllDuctData = new ObservableCollection<DuctDataC>(oneLineDuct.Select(r => new DuctDataC { Profile = r }));
        FilteredDuctData = CollectionViewSource.GetDefaultView(AllDuctData);

        // The table must be computed first, because the filter and styles read each row's Velocity
        // and Friction.
        RefreshTable();
        RefreshFilter();
    }

    private void RefreshTable()
    {
        if (AllDuctData == null)
            return;

        foreach (var dt in AllDuctData)
        {
            // Both values come from the current flow and the row's profile, so they are recomputed
            // whenever the flow changes.
            dt.Velocity = _sizingCalculator.Velocity(_flowConstraint, dt.Profile);
            dt.Friction = _sizingCalculator.Friction(_flowConstraint, dt.Profile);
        }
    }

    private void RefreshFilter()
    {
        if (FilteredDuctData == null)
            return;

        if (FilteredDuctData == null || AllDuctData == null)
            return;

        // Groups rows by width and, in each group, keeps the row with the highest velocity among
        // those within the enabled friction and velocity limits. For example, velocities 0.4, 0.7
        // and 1.2 with a limit of 1 keep the 0.7 row. The query is deferred, so each Contains call
        // reevaluates it against current values.
        var optimalByEachWidth = AllDuctData
            .GroupBy(d => d.Profile.Width)
            .Select(kvp => kvp
                 .Where(x =>
                        (!IsFrictionEnabled || x.Friction <= _frictionConstraint)
                     && (!IsVelocityEnabled || x.Velocity <= _velocityConstraint))
            .MaxBy(d => d.Velocity)
            );

        // Assigning a new predicate makes the view evaluate every row again, which is how
        // constraint changes reach the grid.
        FilteredDuctData.Filter = (item) =>
        {
            if (item is DuctData d)
            {
                // The smallest-width option hides every row except the one chosen per width above.
                if(IsRestrictShowOnlySmallestWidth && !optimalByEachWidth.Contains(d))
                    return false;

                if (IsFrictionEnabled && d.Friction > _frictionConstraint)
                    return false;

                if (IsVelocityEnabled && d.Velocity > _velocityConstraint)
                    return false;

                if (IsHeightRestricted && d.Profile.Height > _heightConstraint)
                    return false;

                if (IsWidthRestricted && d.Profile.Width > _widthConstraint)
                    return false;

                // Compares the row's own height and width, so no constraint value is involved.
                if (IsHeightLessThanOrEqualToWidth && d.Profile.Height > d.Profile.Width)
                    return false;

                return true;
            }

            // Items that are not DuctData are hidden.
            return false;
        };
        // Highlights are refreshed here too, because the checkbox flags they depend on change
        // through this path.
        RefreshStyle();
    }

    private void RefreshStyle()
    {
        if (FilteredDuctData == null)
            return;

        // Flags are set on every row, hidden or not. Example: a width limit of 2 and a factor of
        // 0.5 give a threshold of 1, so a 1.2 width is highlighted.
        foreach (var dt in AllDuctData!)
        {
            dt.IsVelocityHighlighted = IsVelocityEnabled && dt.Velocity > (1.0 - HighlightSafetyFactor) * VelocityConstraint;
            dt.IsFrictionHighlighted = IsFrictionEnabled && dt.Friction > (1.0 - HighlightSafetyFactor) * FrictionConstraint;
            dt.IsWidthHighlighted = IsWidthRestricted && dt.Profile.Width > (1.0 - HighlightSafetyFactor) * _widthConstraint;
            dt.IsHeightHighlighted = IsHeightRestricted && dt.Profile.Height > (1.0 - HighlightSafetyFactor) * _heightConstraint;
        }
    }

    /// <summary>
    /// Always true, so the apply command is always enabled.
    /// </summary>
    private bool CanApply()
    {
        return true;
    }

    private void OnApply()
    {
        // Placeholder for apply functionality
    }

    private void OnCancel()
    {
        // Placeholder for cancel functionality
    }
}
