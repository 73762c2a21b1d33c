using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.Addin.MEPSizingCalculator.Converters;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;
using Autodesk.Revit.DB;
using Autodesk.Weave.Wpf.Commands;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.alternatives.B.ViewModels
{
    /// <summary>
    /// ViewModel implementation for rectangular duct sizing calculator (prototype B).
    /// </summary>
    public class MEPSizingCalculatorViewModelB : BaseViewModel, IMEPSizingCalculatorViewModel
    {
        #region fields

        /// <summary>
        /// Tolerance for matching a profile's width or height to the restriction value; sizes are
        /// doubles in feet, so exact equality would miss values that differ only by rounding.
        /// </summary>
        public static readonly double DOUBLE_EPS = 1e-9;

        readonly SizingCalculatorWrapper _sizingCalculator;
        readonly Document _document;

        /// <summary>
        /// The sizes kept here are in feet, not display units; the converters bound in the grid
        /// turn them into the document's units.
        /// </summary>
        double _widthConstraint = 2.0;           // in feet for Revit database
        double _heightConstraint = 2.0;          // in feet for Revit database
        double _velocityConstraint = 1.0;        // for Revit database
        double _frictionConstraint = 1.0;        // for Revit database
        /// <summary>
        /// Changing the flow is the only input that recomputes velocity and friction; every other
        /// constraint just reapplies the filter.
        /// </summary>
        double _flowConstraint = 1.0;            // for Revit database
        bool _isFrictionEnabled = true;
        bool _isVelocityEnabled = true;
        bool _isWidthRestricted;
        bool _isHeightRestricted;
        ObservableCollection<DuctData>? _allDuctData;
        ICollectionView? _filteredDuctData;

        #endregion //fields

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="document">Revit API document.</param>
        public MEPSizingCalculatorViewModelB(Document document)
        {
            _document = document;

            // Set document on all unit converters BEFORE initializing data
            Converters.FrictionUnitConverter.Document = document;
            // The converters read the document statically, so it is set before InitializeData,
            // whose table refresh and bindings go through them.
            Converters.LengthUnitConverter.Document = document;
            Converters.VelocityUnitConverter.Document = document;
            Converters.FlowUnitConverter.Document = document;

            var options = new SizingOptions() { ProfileType = ConnectorProfileType.Rectangular };
            _sizingCalculator = new SizingCalculatorWrapper(document, options);
            // CanApply returns true, so the Apply button is always enabled.
            ApplyCommand = new RelayCommand<object>(_ => OnApply(), _ => CanApply());
            CancelCommand = new RelayCommand<object>(_ => OnCancel());

            InitializeData();
        }

        #endregion //constructors

        #region highLevelProperties

        /// <summary>
        /// Window title for this implementation.
        /// </summary>
        public string WindowTitle => "Rectangular Duct Sizing (Prototype B)";

        /// <summary>
        /// Label for width constraint radio button.
        /// </summary>
        public string WidthConstraintLabel => "Restrict Width (equal to)";

        /// <summary>
        /// Label for height constraint radio button (rectangular only).
        /// </summary>
        public string HeightConstraintLabel => "Restrict Height (equal to)";

        /// <summary>
        /// Label for friction constraint.
        /// </summary>
        public string FrictionConstraintLabel => Properties.Resource.Label_Friction;

        /// <summary>
        /// Label for velocity constraint.
        /// </summary>
        public string VelocityConstraintLabel => Properties.Resource.Label_Velocity;

        /// <summary>
        /// Indicates whether efficiency column should be shown (false for rectangular).
        /// </summary>
        public bool ShowEfficiencyColumn => false;

        /// <summary>
        /// Path for binding to the ratio column (Profile.Ratio for rectangular).
        /// </summary>
        public string RatioColumnPath => $"{nameof(DuctData.Profile)}.{nameof(RectangularProfile.Ratio)}";

        /// <summary>
        /// Gets the Revit document.
        /// </summary>
        public Document Document => _document;

        #endregion //highLevelProperties

        #region bindableProperties

        /// <summary>
        /// The width of the duct, to which the sizing calculator values are bound in the dialog.
        /// </summary>
        public double WidthConstraint
        {
            get => _widthConstraint;
            set
            {
                if (SetProperty(ref _widthConstraint, value))
                    RefreshFilter();
            }
        }

        /// <summary>
        /// The height of the duct, to which the sizing calculator values are bound in the dialog.
        /// </summary>
        public double HeightConstraint
        {
            get => _heightConstraint;
            set
            {
                if (SetProperty(ref _heightConstraint, value))
                    RefreshFilter();
            }
        }

        /// <summary>
        /// The velocity of the duct, to which the sizing calculator values are bound in the dialog.
        /// </summary>
        public double VelocityConstraint
        {
            get => _velocityConstraint;
            set
            {
                if (SetProperty(ref _velocityConstraint, value))
                    RefreshFilter();
            }
        }

        /// <summary>
        /// The friction of the duct, to which the sizing calculator values are bound in the dialog.
        /// </summary>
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
        /// The flow of the duct, to which the sizing calculator values are bound in the dialog.
        /// </summary>
        public double FlowConstraint
        {
            get => _flowConstraint;
            set
            {
                if (SetProperty(ref _flowConstraint, value))
                {
                    // The table must be recomputed before the filter, because the filter picks the
                    // best size per width from the current velocity and friction values.
                    RefreshTable();
                    RefreshFilter();
                }
            }
        }

        /// <summary>
        /// Indicates whether the friction constraint is enabled.
        /// </summary>
        public bool IsFrictionEnabled
        {
            get => _isFrictionEnabled;
            set
            {
                if (SetProperty(ref _isFrictionEnabled, value))
                    RefreshFilter();
            }
        }

        /// <summary>
        /// Indicates whether the velocity constraint is enabled.
        /// </summary>
        public bool IsVelocityEnabled
        {
            get => _isVelocityEnabled;
            set
            {
                if (SetProperty(ref _isVelocityEnabled, value))
                    RefreshFilter();
            }
        }

        /// <summary>
        /// Indicates whether the width is restricted to the equal-to value.
        /// </summary>
        public bool IsWidthRestricted
        {
            get => _isWidthRestricted;
            set
            {
                if (SetProperty(ref _isWidthRestricted, value))
                    RefreshFilter();
            }
        }

        /// <summary>
        /// Indicates whether the height is restricted to the equal-to value (rectangular only).
        /// </summary>
        public bool IsHeightRestricted
        {
            get => _isHeightRestricted;
            set
            {
                if (SetProperty(ref _isHeightRestricted, value))
                    RefreshFilter();
            }
        }

        /// <summary>
        /// Collection of all duct sizing data (rectangular profiles only).
        /// </summary>
        public ObservableCollection<DuctData>? AllDuctData
        {
            get => _allDuctData;
            private set => SetProperty(ref _allDuctData, value);
        }

        /// <summary>
        /// Filtered view of duct data based on constraints.
        /// </summary>
        public ICollectionView? FilteredDuctData
        {
            get => _filteredDuctData;
            private set => SetProperty(ref _filteredDuctData, value);
        }

        #endregion //bindableProperties

        #region commands

        /// <summary>
        /// Command for Apply button.
        /// </summary>
        public ICommand ApplyCommand { get; }

        /// <summary>
        /// Command for Cancel button.
        /// </summary>
        public ICommand CancelCommand { get; }

        #endregion //commands

        #region helperMethods

        /// <summary>
        /// Initialize data: populate duct sizes and set up filtering.
        /// </summary>
        private void InitializeData()
        {
            // Initialize the table with sizing data.
            AllDuctData = new ObservableCollection<DuctData>(
                _sizingCalculator.GetDesignDuctSizes().OfType<RectangularProfile>().Select(r => new DuctData
                {
                    Profile = r
                }));

            // The default view is shared by everything bound to the same collection, so its filter
            // and sort also reach any other view of AllDuctData.
            FilteredDuctData = CollectionViewSource.GetDefaultView(AllDuctData);
            // Within the shown rows, sizes sort by aspect ratio, highest first.
            FilteredDuctData.SortDescriptions.Add(new SortDescription(RatioColumnPath, ListSortDirection.Descending));
            // RefreshTable must come before RefreshFilter; otherwise the first filter would pick
            // sizes from unset velocity and friction values.
            RefreshTable();
            RefreshFilter();
        }

        /// <summary>
        /// Refresh the velocity and friction values in the collection.
        /// </summary>
        private void RefreshTable()
        {
            // Only null before InitializeData has run; setters called earlier return without doing
            // anything.
            if (AllDuctData is null)
                return;

            foreach (DuctData ductData in AllDuctData)
            {
                ductData.Velocity = _sizingCalculator.Velocity(_flowConstraint, ductData.Profile);
                ductData.Friction = _sizingCalculator.Friction(_flowConstraint, ductData.Profile);
            }
        }

        /// <summary>
        /// Refresh the filter for the DataGrid based on constraints.
        /// For each width group, selects the entry with the highest velocity that meets friction/velocity constraints.
        /// Then filters to only show dimensions matching width/height restrictions.
        /// </summary>
        private void RefreshFilter()
        {
            if (FilteredDuctData == null || AllDuctData == null)
                return;

            // This is built once per refresh and captured by the filter lambda. Because it is lazy
            // LINQ, the grouping runs again each time Contains is called for a row, so cost grows
            // with the rows times the groups.
            var optimalByEachWidth = AllDuctData
                .GroupBy(d => d.Profile.Width)
                .Select(kvp => kvp.Where(x => (!IsFrictionEnabled || x.Friction <= _frictionConstraint) &&
                                       (!IsVelocityEnabled || x.Velocity <= _velocityConstraint))

                            .MaxBy(d => d.Velocity));

            // Assigning a new Filter makes the view re-evaluate every row, which is how any setter
            // change updates the grid.
            FilteredDuctData.Filter = item =>
            {
                if (item is not DuctData ductData)
                    return false;

                // First: only show the highest-velocity entry per width that does not exceed constraints
                // Second: apply width/height restrictions
                return ductData.Profile.Width >= ductData.Profile.Height &&
                       optimalByEachWidth.Contains(ductData) &&
                       (!IsWidthRestricted || Math.Abs(ductData.Profile.Width - _widthConstraint) <= DOUBLE_EPS) &&
                       (!IsHeightRestricted || Math.Abs(ductData.Profile.Height - _heightConstraint) <= DOUBLE_EPS);
            };
        }

        /// <summary>
        /// Check if Apply command can execute.
        /// </summary>
        /// <returns>True if constraints are valid.</returns>
        bool CanApply()
        {
            return true;
        }

        /// <summary>
        /// Execute Apply command.
        /// </summary>
        void OnApply()
        {
        }

        /// <summary>
        /// Execute Cancel command.
        /// </summary>
        void OnCancel()
        {
        }

        #endregion //helperMethods
    }
}
