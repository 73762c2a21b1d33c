using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using static Autodesk.Revit.Addin.MEPSizingCalculator.Models.Aggregation;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Weave.Wpf.Commands;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;
using SizingOptions = Autodesk.Revit.DB.Analysis.SizingOptions;
using Mechanical = Autodesk.Revit.DB.Mechanical;
using Plumbing = Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels
{
    public partial class MEPSizingCalculatorViewModel : BaseViewModel
    {
        /// <summary>
        /// Default limits in internal units (feet): 1/12 ft is one inch, so widths, heights and
        /// diameters start between 1 inch and 2 ft.
        /// </summary>
        private const double DefaultMinDuctSize = 1.0 / 12.0;
        private const double DefaultMaxDuctSize = 2;
        // Represents Width to Height (W:E)
        private const double DefaultMinAspectRatio = 3.0 / 10.0;
        private const double DefaultMaxAspectRatio = 4;
        private const double DefaultRoughness = 0.0003;
        /// <summary>
        /// Shared absolute tolerance for dimension comparisons, range checks and the Pareto
        /// frontier; sizes within 1e-9 count as equal.
        /// </summary>
        public const double Tolerance = 1e-9;
        private readonly RecalculateTableCellsHandler _recalculateHandler;
        private readonly ApplySelectionHandler _applyHandler;
        private Document? _lastDocument;

        private const string AdditionalInfoUrl =
            "https://help.example/view/RVT/2027/ENU/";

        public MEPSizingCalculatorViewModel()
        {
            _flow = InitFlow();
            _roughness = InitRoughness();

            _recalculateHandler = new RecalculateTableCellsHandler(this);
            _applyHandler = new ApplySelectionHandler(this);
            // Apply always stays enabled at the command level; availability is exposed separately
            // through CouldApply.
            ApplyCommand = new RelayCommand<object?>(_ => _applyHandler.Raise(), _ => true);
            // Swap is only enabled for shapes with separate width and height.
            SwapDimensionsCommand = new RelayCommand<object?>(_ => SwapDimensions(), _ => HasWidthHeight);
            AdditionalInfoCommand = new RelayCommand<object?>(_ => Process.Start(new ProcessStartInfo(AdditionalInfoUrl) { UseShellExecute = true }), _ => true);

            ToggleFlowModeCommand = new RelayCommand<object?>(_ => IsFlowOverride = !IsFlowOverride);
            ToggleRoughnessModeCommand = new RelayCommand<object?>(_ => IsRoughnessOverride = !IsRoughnessOverride);

            ToggleFrictionCommand = new RelayCommand<object?>(_ => IsFrictionEnabled = !IsFrictionEnabled);
            ToggleVelocityCommand = new RelayCommand<object?>(_ => IsVelocityEnabled = !IsVelocityEnabled);
            ToggleAspectRatioCommand = new RelayCommand<object?>(_ => IsRatioRestricted = !IsRatioRestricted);
            ToggleDiameterCommand = new RelayCommand<object?>(_ => IsInnerDiameterRestricted = !IsInnerDiameterRestricted);
            ToggleHeightCommand = new RelayCommand<object?>(_ => IsHeightRestricted = !IsHeightRestricted);
            ToggleWidthCommand = new RelayCommand<object?>(_ => IsWidthRestricted = !IsWidthRestricted);

            ToggleHideStrictlyLargerCommand = new RelayCommand<object?>(_ => IsIgnoreStrictlyLarger = !IsIgnoreStrictlyLarger);
        }

        /// <summary>
        /// Recalculates the table cells and then updates the filter
        /// </summary>
        public void RaiseRecalculate() => _recalculateHandler.Raise();

        // CallerMemberName is embedded to simplify testing.
        private bool SetAndRefresh<T>(
            ref T field,
            T value,
            [CallerMemberName] string? name = null)
        {
            // The filter is refreshed only on a real change, so rebinding the same value causes no
            // extra pass over the rows.
            if (SetProperty(ref field, value, name))
            {
                RefreshFilter();
                return true;
            }
            return false;
        }

        public void RefreshFilter()
        {
            // Before the first InitializeData there is no view to filter yet.
            if (FilteredSizeRows == null) return;

            // Materialize AllSizeRows once; FilterSizeRow writes IsRelaxedBySlider on every row,
            // so the result must be a concrete list rather than a lazy LINQ query.
            var allRows = AllSizeRows.ToList();

            // Evaluate the slider-relaxed filter once upfront, result in
            // row.IsRelaxedBySlider. Avoids O(N) passes per Pareto comparison.
            var passing = allRows.Where(FilterSizeRow).ToHashSet();

            // The frontier is built from the passing rows only, so hiding strictly larger sizes
            // never brings back a row that failed the constraints.
            var frontier = ParetoFrontier.ComputeFrontier(
                passing.ToList(),
                r => new ParetoFrontier.Point(r.Profile.Width, r.Profile.Height),
                tolerance: Tolerance);

            // The frontier is computed even when the hide option is off, so toggling it only needs
            // this predicate, not new data.
            FilteredSizeRows.Filter = item =>
              item is SizeRow row
                  && passing.Contains(row)
                  && (!_isIgnoreStrictlyLarger || frontier.Contains(row));
        }

        /// <summary>
        /// Both ends are widened by Tolerance, so a value that sits on a limit after unit round-off
        /// still passes. Example: max 2 and value 2.0000000005 passes.
        /// </summary>
        private static bool InRange(double value, double min, double max)
            => min <= value + Tolerance && value <= max + Tolerance;

        /// <summary>
        /// Runs both checks so rows that pass only because of the sliders can be flagged; the
        /// slider result decides visibility.
        /// </summary>
        private bool FilterSizeRow(SizeRow row)
        {
            bool passesNaturally = CheckConstraints(row, useSliderMultiplier: false);
            bool passesSlider = CheckConstraints(row, useSliderMultiplier: true);

            row.IsRelaxedBySlider = !passesNaturally && passesSlider;

            return passesSlider;
        }

        /// <summary>
        /// Slider multipliers are percentages: 100 leaves the limit unchanged and 150 raises it by
        /// half. Only friction, velocity and the maximum aspect ratio are relaxed, never the
        /// dimension ranges.
        /// </summary>
        private bool CheckConstraints(SizeRow row, bool useSliderMultiplier)
        {
            double effFriction = _frictionConstraint;
            double effVelocity = _velocityConstraint;
            double effAspectRatioMax = _ratioConstraintMax;

            if (useSliderMultiplier)
            {
                effFriction *= _frictionMultiplier / 100.0;
                effVelocity *= _velocityMultiplier / 100.0;
                effAspectRatioMax *= _aspectRatioMultiplier / 100.0;
            }

            // Friction and velocity limits are upper bounds only; a disabled check always passes.
            bool vMatches = (!IsFrictionEnabled || row.Friction <= effFriction)
                         && (!IsVelocityEnabled || row.Velocity <= effVelocity);
            if (!vMatches) return false;

            switch (row.Profile)
            {
                case CircularProfile:
                    return !IsInnerDiameterRestricted || InRange(row.Profile.Width, _innerDiameterConstraintMin, _innerDiameterConstraintMax);

                case OvalProfile:
                    // An oval with equal width and height would duplicate a round size, so those
                    // rows are excluded.
                    return Math.Abs(row.Profile.Width - row.Profile.Height) > Tolerance
                        && (!IsWidthRestricted || InRange(row.Profile.Width, _widthConstraintMin, _widthConstraintMax))
                        && (!IsHeightRestricted || InRange(row.Profile.Height, _heightConstraintMin, _heightConstraintMax));

                default:
                    // Rectangular rows must have width at least height, so each size appears once
                    // and the ratio is always at least 1.
                    return row.Profile.Width >= row.Profile.Height - Tolerance
                        && (!IsWidthRestricted || InRange(row.Profile.Width, _widthConstraintMin, _widthConstraintMax))
                        && (!IsHeightRestricted || InRange(row.Profile.Height, _heightConstraintMin, _heightConstraintMax))
                        && (!IsRatioRestricted || InRange(row.Profile.Ratio, _ratioConstraintMin, effAspectRatioMax));
            }
        }

        public ICommand ApplyCommand { get; }
        public ICommand SwapDimensionsCommand { get; }
        public ICommand AdditionalInfoCommand { get; }
        public ICommand ToggleFlowModeCommand { get; }
        public ICommand ToggleRoughnessModeCommand { get; }

        public ICommand ToggleFrictionCommand { get; }
        public ICommand ToggleVelocityCommand { get;}
        public ICommand ToggleAspectRatioCommand { get; }
        public ICommand ToggleDiameterCommand { get; }
        public ICommand ToggleHeightCommand { get; }
        public ICommand ToggleWidthCommand { get; }
        public ICommand ToggleHideStrictlyLargerCommand { get; }

        #region SliderValueProperty
        /// <summary>
        /// 100 means 100 percent, so the sliders start with no relaxation.
        /// </summary>
        private double _frictionMultiplier = 100;
        private double _velocityMultiplier = 100;
        private double _aspectRatioMultiplier = 100;

        /// <summary>
        /// Slider value for Friction percentage tolerance
        /// </summary>
        public double FrictionMultiplier
        {
            get => _frictionMultiplier;
            set => SetAndRefresh(ref _frictionMultiplier, value);
        }

        /// <summary>
        /// Slider value for Velocity percentage tolerance
        /// </summary>
        public double VelocityMultiplier
        {
            get => _velocityMultiplier;
            set => SetAndRefresh(ref _velocityMultiplier, value);
        }

        /// <summary>
        /// Slider value for Aspect ratio percentage tolerance
        /// </summary>
        public double AspectRatioMultiplier
        {
            get => _aspectRatioMultiplier;
            set => SetAndRefresh(ref _aspectRatioMultiplier, value);
        }

        private double _widthConstraintMin = DefaultMinDuctSize;
        
        public double WidthConstraintMin
        {
            get => _widthConstraintMin;
            set => SetAndRefresh(ref _widthConstraintMin, value);
        }

        private double _widthConstraintMax = DefaultMaxDuctSize;

        public double WidthConstraintMax
        {
            get => _widthConstraintMax;
            set => SetAndRefresh(ref _widthConstraintMax, value);
        }

        private double _heightConstraintMin = DefaultMinDuctSize;

        public double HeightConstraintMin
        {
            get => _heightConstraintMin;
            set => SetAndRefresh(ref _heightConstraintMin, value);
        }

        private double _heightConstraintMax = DefaultMaxDuctSize;

        public double HeightConstraintMax
        {
            get => _heightConstraintMax;
            set => SetAndRefresh(ref _heightConstraintMax, value);
        }

        private double _innerDiameterConstraintMin = DefaultMinDuctSize;

        public double InnerDiameterConstraintMin
        {
            get => _innerDiameterConstraintMin;
            set => SetAndRefresh(ref _innerDiameterConstraintMin, value);
        }

        private double _innerDiameterConstraintMax = DefaultMaxDuctSize;

        public double InnerDiameterConstraintMax
        {
            get => _innerDiameterConstraintMax;
            set => SetAndRefresh(ref _innerDiameterConstraintMax, value);
        }

        private bool _isInnerDiameterRestricted = true;

        public bool IsInnerDiameterRestricted
        {
            get => _isInnerDiameterRestricted;
            set => SetAndRefresh(ref _isInnerDiameterRestricted, value);
        }

        private double _ratioConstraintMin = DefaultMinAspectRatio;

        public double RatioConstraintMin
        {
            get => _ratioConstraintMin;
            set => SetAndRefresh(ref _ratioConstraintMin, value);
        }

        private double _ratioConstraintMax = DefaultMaxAspectRatio;

        public double RatioConstraintMax
        {
            get => _ratioConstraintMax; 
            set => SetAndRefresh(ref _ratioConstraintMax, value);
        }

        private double _velocityConstraint = 1.0;

        public double VelocityConstraint
        {
            get => _velocityConstraint;
            set => SetAndRefresh(ref _velocityConstraint, value);
        }

        private double _frictionConstraint = 1.0;

        public double FrictionConstraint
        {
            get => _frictionConstraint;
            set => SetAndRefresh(ref _frictionConstraint, value);
        }

        private bool _isFrictionEnabled = true;

        public bool IsFrictionEnabled
        {
            get => _isFrictionEnabled;
            set => SetAndRefresh(ref _isFrictionEnabled, value);
        }

        private bool _isVelocityEnabled = true;

        public bool IsVelocityEnabled
        {
            get => _isVelocityEnabled;
            set => SetAndRefresh(ref _isVelocityEnabled, value);
        }

        private bool _isWidthRestricted = true;

        public bool IsWidthRestricted
        {
            get => _isWidthRestricted;
            set => SetAndRefresh(ref _isWidthRestricted, value);
        }

        private bool _isHeightRestricted = true;

        public bool IsHeightRestricted
        {
            get => _isHeightRestricted;
            set => SetAndRefresh(ref _isHeightRestricted, value);
        }

        private bool _isRatioRestricted = true;
        public bool IsRatioRestricted
        {
            get => _isRatioRestricted;
            set => SetAndRefresh(ref _isRatioRestricted, value);
        }

        private bool _isIgnoreStrictlyLarger = false;
        public bool IsIgnoreStrictlyLarger
        {
            get => _isIgnoreStrictlyLarger;
            set => SetAndRefresh(ref _isIgnoreStrictlyLarger, value);
        }

        #endregion

        #region Mutex Radio Buttons

        /// <summary>
        /// These values are kept in internal units; after a units change they only need re-raising
        /// so bindings format them again.
        /// </summary>
        private static readonly string[] UnitDependentProperties =
            [ nameof(FlowConstraint)
            , nameof(FrictionConstraint)
            , nameof(VelocityConstraint)
            , nameof(WidthConstraintMin)
            , nameof(WidthConstraintMax)
            , nameof(HeightConstraintMin)
            , nameof(HeightConstraintMax)
            , nameof(InnerDiameterConstraintMin)
            , nameof(InnerDiameterConstraintMax)
            , nameof(Roughness)
            ];
        #endregion
        public Units Units
        {
            get; set
            {
                // Rows and display texts are refreshed only on a real change of units.
                if (!SetProperty(ref field, value))
                    return;

                foreach (var prop in UnitDependentProperties)
                    OnPropertyChanged(prop);
                RefreshDisplayTexts();

                foreach (var row in AllSizeRows)
                    row.RefreshUnits();
                FilteredSizeRows?.Refresh();
            }
        } = new Units(UnitSystem.Imperial);

        public void UpdateDocument(Document doc)
        {
            _lastDocument = doc;
            // Units are set before InitializeData so the temperature names built during loading
            // use the new project units.
            Units = doc.GetUnits();
            InitializeData(doc);
        }

        /// <summary>
        /// Formats a value using Autodesk.Revit.DB.Units for display.
        /// </summary>
        /// <returns>Formatted value WITHOUT the unit symbol. If formatting fails, returns a plain string.</returns>
        private string FormatValue(ForgeTypeId specTypeId, double value)
        {
            try
            {
                // The last argument false means values are formatted for display rather than for
                // editing.
                return UnitFormatUtils.Format(Units, specTypeId, value, false);
            }
            catch (InvalidOperationException ex)
            {
                Application.PostInHouseDbgWarn($"InvalidOperationException: {ex}", "Sizing Crew", "2026-04-07");
                // Formatting failures from the Revit API fall back to a plain two-decimal number;
                // any other exception is rethrown after logging.
                return value.ToString("F2");
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn($"Unexpected error formatting {specTypeId}: {ex.Message}", "Sizing Crew", "2026-04-07");
                throw;
            }
        }

        #region AirSettings
        private double _airDensity = 1.2;
        private double _airViscosity = 0.000018;

        /// <summary>
        /// Air density passed to SizingOptions during recalculation.
        /// Set once per InitializeData call from DuctSettings.
        /// </summary>
        public double AirDensity
        {
            get => _airDensity;
            // Density and viscosity drive the friction warning, so a change re-raises its
            // visibility.
            set { if (SetProperty(ref _airDensity, value)) OnPropertyChanged(nameof(IsFrictionWarningVisible)); }
        }

        /// <summary>
        /// Air dynamic viscosity passed to SizingOptions during recalculation.
        /// Not shown in UI — used only for the Friction Loss Warning state.
        /// </summary>
        public double AirViscosity
        {
            get => _airViscosity;
            set { if (SetProperty(ref _airViscosity, value)) OnPropertyChanged(nameof(IsFrictionWarningVisible)); }
        }

        private bool UpdateDuctSettings(Document doc)
        {
            var settings = Mechanical.DuctSettings.GetDuctSettings(doc);
            // With no duct settings in the model the caller stops before building rows.
            if (settings == null) return false;
            AirDensity = settings.AirDensity;
            AirViscosity = settings.AirDynamicViscosity;
            return true;
        }

        private bool HandleDuctSettingsChange(Document doc, Element elem)
        {
            // A duct settings change reloads air properties; a duct size settings change only asks
            // for a recalculation.
            if (elem is Mechanical.DuctSettings) { UpdateDuctSettings(doc); return true; }
            return elem is Mechanical.DuctSizeSettings;
        }
        #endregion

        #region DuctProfileFiltering
        private Type _ductMode = typeof(RectangularProfile);

        /// <summary>
        /// Currently selected duct shape type. One of: <see cref="CircularProfile"/>,
        /// <see cref="OvalProfile"/>, <see cref="RectangularProfile"/>.
        /// </summary>
        public Type DuctMode
        {
            get => _ductMode;
            set
            {
                // Swap state is reset on any shape change so the width and height fields go back
                // to their normal order.
                if (!SetProperty(ref _ductMode, value)) return;
                DimensionsSwapped = false;
                OnPropertyChanged(nameof(IsRoundDuctMode));
                OnPropertyChanged(nameof(IsOvalDuctMode));
                OnPropertyChanged(nameof(IsRectangularDuctMode));
                OnPropertyChanged(nameof(HasWidthHeight));
                OnPropertyChanged(nameof(WidthLabel));
                OnPropertyChanged(nameof(HeightLabel));
                OnPropertyChanged(nameof(SwapButtonText));
                OnPropertyChanged(nameof(DuctTypeSubtitle));
            }
        }

        /// <summary>
        /// Duct mode subtitle. Pipe mode delegation happens in Pipe.cs (DuctTypeSubtitle).
        /// </summary>
        private string DuctShapeSubtitle => _ductMode switch
        {
            var t when t == typeof(CircularProfile)    => Resource.DuctType_Round,
            var t when t == typeof(OvalProfile)        => Resource.DuctType_Oval,
            var t when t == typeof(RectangularProfile) => Resource.DuctType_Rectangular,
            _ => DbgWarn.AndReturn(Resource.DuctType_Rectangular, $"Unexpected duct mode: {_ductMode}", "Sizing Crew", "2026-04-07")
        };

        /// <summary>
        /// Translates <see cref="DuctMode"/> to the Revit API <see cref="ConnectorProfileType"/>
        /// for use in <see cref="SizingOptions.ProfileType"/>.
        /// </summary>
        private ConnectorProfileType DuctModeToProfileType() => _ductMode switch
        {
            var t when t == typeof(CircularProfile)    => ConnectorProfileType.Round,
            var t when t == typeof(OvalProfile)        => ConnectorProfileType.Oval,
            var t when t == typeof(RectangularProfile) => ConnectorProfileType.Rectangular,
            _ => DbgWarn.AndReturn(ConnectorProfileType.Rectangular, $"Unexpected duct mode: {_ductMode}", "Sizing Crew", "2026-04-07")
        };

        /// <summary>Backs the "Round" radio button in the UI.</summary>
        public bool IsRoundDuctMode
        {
            get => IsDuctMode<CircularProfile>();
            // Only a true value switches the mode; the false sent to the deselected radio button
            // is ignored so it cannot undo the switch.
            set { if (value) DuctMode = typeof(CircularProfile); }
        }

        /// <summary>Backs the "Oval" radio button in the UI.</summary>
        public bool IsOvalDuctMode
        {
            get => IsDuctMode<OvalProfile>();
            set { if (value) DuctMode = typeof(OvalProfile); }
        }

        /// <summary>Backs the "Rectangular" radio button in the UI.</summary>
        public bool IsRectangularDuctMode
        {
            get => IsDuctMode<RectangularProfile>();
            set { if (value) DuctMode = typeof(RectangularProfile); }
        }

        /// <summary>Type-safe check used by the public radio-button properties above.</summary>
        private bool IsDuctMode<T>() where T : Profile => _ductMode == typeof(T);

        /// <summary>True for Oval and Rectangular — shows the width/height constraint row.</summary>
        public bool HasWidthHeight => !IsDuctMode<CircularProfile>();

        /// <summary>Width label shown in the UI — from Resource.Label_Width.</summary>
        public string WidthLabel => Resource.Label_Width;

        /// <summary>Height label shown in the UI — from Resource.Label_Height.</summary>
        public string HeightLabel => Resource.Label_Height;

        /// <summary>Swap button text — from Resource.Tooltip_Swap.</summary>
        public string SwapButtonText => Resource.Tooltip_Swap;

        /// <summary>
        /// Aligns <see cref="DuctMode"/> to the Revit profile class found in a
        /// <see cref="ISizableElement.Shape"/> value.
        /// Called from within <see cref="HandleSelectionChanged"/>, before the selected
        /// size row is cleared, so the mode switch does not destroy the selection.
        /// </summary>
        private void SyncDuctModeFromShape(Profile shape)
        {
            if (IsPipeMode) return;
            // An unknown profile falls back to rectangular with a debug warning instead of
            // throwing.
            Type mode = shape switch
            {
                CircularProfile    => typeof(CircularProfile),
                OvalProfile        => typeof(OvalProfile),
                RectangularProfile => typeof(RectangularProfile),
                _                  => DbgWarn.AndReturn(typeof(RectangularProfile), $"Unexpected profile shape: {shape.GetType().Name}", "Sizing Crew", "2026-04-07")
            };
            if (DuctMode != mode)
                DuctMode = mode;
        }
        #endregion DuctProfileFiltering

        #region FlowSettings

        /// <summary>
        /// Flow values within 1e-4 of each other are treated as one, unanimous value.
        /// </summary>
        private readonly AggregatedValue _flowAgg = new(1e-4);
        private readonly OverridableValue _flow;

        private OverridableValue InitFlow()
        {
            // The calculated value exists only while all selected flows agree; the fallback of 1.0
            // is used otherwise.
            var ov = new OverridableValue(_flowAgg, () => (_flowAgg.Result as Unanimous)?.Value, 1.0);
            ov.PropertyChanged += (_, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(OverridableValue.EffectiveValue):
                        OnPropertyChanged(nameof(FlowConstraint));
                        // Flow feeds every velocity and friction cell, so a change in the
                        // effective value recalculates the table.
                        RaiseRecalculate();
                        break;
                    case nameof(OverridableValue.OverrideValue):
                        OnPropertyChanged(nameof(FlowOverride));
                        break;
                    case nameof(OverridableValue.IsOverride):
                        OnPropertyChanged(nameof(IsFlowOverride));
                        OnPropertyChanged(nameof(IsFlowCalculated));
                        break;
                    case nameof(OverridableValue.HasCalculatedValue):
                        OnPropertyChanged(nameof(HasFlowCalculatedValue));
                        break;
                }
            };
            _flowAgg.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(AggregatedValue.Result))
                    OnPropertyChanged(nameof(CalculatedFlowDisplayText));
            };
            return ov;
        }

        /// <summary>
        /// Calculated flow value converted to internal Revit units.
        /// Unchanged semantics from the old _flowConstraint field.
        /// </summary>
        public double FlowConstraint => _flow.EffectiveValue;

        public double FlowOverride
        {
            get => _flow.OverrideValue;
            set => _flow.OverrideValue = value;
        }

        public bool IsFlowOverride
        {
            get => _flow.IsOverride;
            set => _flow.IsOverride = value;
        }

        public bool IsFlowCalculated
        {
            get => !_flow.IsOverride;
            set => _flow.IsOverride = !value;
        }

        public bool HasFlowCalculatedValue => _flow.HasCalculatedValue;

        /// <summary>
        /// Calculated flow display text.
        /// Formatted in the Revit project's air-flow units (CFM for Imperial).
        /// Accessed by the View's data binding.
        /// </summary>
        public string CalculatedFlowDisplayText =>
            _flowAgg.Result switch
            {
                Unanimous u => _lastDocument != null
                    ? FormatFlowValue(_lastDocument, u.Value)
                    : u.Value.ToString("F2"),
                Varies     => Resource.Value_Varies,
                _ => Resource.Value_NotComputed
            };

        /// <summary>
        /// Each element's flow is aggregated; mixed values give Varies, and Varies gives no
        /// calculated flow.
        /// </summary>
        private void UpdateFlowFromSelection(List<ISizableElement> elements)
            => _flowAgg.Aggregate(elements.Select(e => e.Flow).ToList());

        /// <summary>
        /// Formats the given flow value (internal cubic feet per second) using the
        /// Revit project's air-flow units (CFM for Imperial, L/s for Metric).
        /// Returns the unit symbol stripped — the View displays the formatted value only.
        /// </summary>
        private string FormatFlowValue(Document doc, double value)
        {
            try
            {
                var units = doc.GetUnits();
                // Uses the document's own units, not the cached Units property.
                return UnitFormatUtils.Format(
                    units,
                    FlowSpecTypeId,
                    value,
                    false);
            }
            catch (InvalidOperationException ex)
            {
                Application.PostInHouseDbgWarn($"InvalidOperationException: {ex}", "Sizing Crew", "2026-04-07");
                return value.ToString("F2");
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn($"Unexpected error formatting flow: {ex.Message}", "Sizing Crew", "2026-04-07");
                throw;
            }
        }

        #endregion FlowSettings

        #region Pipe Fluid Settings

        /// <summary>
        /// Fluid defaults until a fluid temperature entry is applied.
        /// </summary>
        private double _fluidDensity = 62.4;
        private double _fluidViscosity = 0.00067;

        /// <summary>
        /// Fluid density passed to SizingOptions in pipe mode.
        /// Updated when the fluid selection changes.
        /// </summary>
        public double FluidDensity
        {
            get => _fluidDensity;
            set { if (SetProperty(ref _fluidDensity, value)) OnPropertyChanged(nameof(IsFrictionWarningVisible)); }
        }

        /// <summary>
        /// Fluid dynamic viscosity passed to SizingOptions in pipe mode.
        /// </summary>
        public double FluidViscosity
        {
            get => _fluidViscosity;
            set { if (SetProperty(ref _fluidViscosity, value)) OnPropertyChanged(nameof(IsFrictionWarningVisible)); }
        }

        /// <summary>
        /// All fluid names available in the loaded Revit model.
        /// Populated when the model loads.
        /// Bound to the Fluid dropdown in the Pipe Settings group.
        /// </summary>
        public ObservableCollection<string> AvailableFluids
        {
            get => _availableFluids;
            set => SetProperty(ref _availableFluids, value);
        }
        private ObservableCollection<string> _availableFluids = [];

        /// <summary>
        /// Temperature entries for the currently selected fluid, ordered by Temperature ascending.
        /// Each entry has Density, Viscosity, and a DisplayName string.
        /// Bound to the Temperature dropdown. Cleared (empty) if the fluid is not found.
        /// </summary>
        public ObservableCollection<FluidTemperatureEntry> AvailableTemperatures
        {
            get => _availableTemperatures;
            set => SetProperty(ref _availableTemperatures, value);
        }
        private ObservableCollection<FluidTemperatureEntry> _availableTemperatures = [];

        /// <summary>
        /// The currently selected fluid name. Setting this reloads the temperature list
        /// for the new fluid and updates FluidDensity / FluidViscosity from the selected entry,
        /// then raises RaiseRecalculate.
        /// </summary>
        public string? SelectedFluid
        {
            get => _selectedFluid;
            set
            {
                // Reloading temperatures first lets their auto-selection pick a valid entry before
                // properties are copied.
                if (!SetProperty(ref _selectedFluid, value)) return;
                // Without a document the name is stored but the temperatures and properties are
                // left as they are.
                if (value != null && _lastDocument != null)
                {
                    LoadTemperaturesForFluid(_lastDocument, value);
                    ApplySelectedFluidProperties();
                    RaiseRecalculate();
                }
            }
        }
        private string? _selectedFluid;

        /// <summary>
        /// The currently selected temperature entry. Setting this updates FluidDensity and
        /// FluidViscosity to the entry's values, then raises RaiseRecalculate.
        /// Data-bound to the Temperature dropdown (SelectedValue/SelectedValuePath).
        /// </summary>
        public FluidTemperatureEntry? SelectedTemperature
        {
            get => _selectedTemperature;
            set
            {
                if (!SetProperty(ref _selectedTemperature, value)) return;
                if (value != null)
                {
                    ApplySelectedFluidProperties();
                    RaiseRecalculate();
                }
            }
        }
        private FluidTemperatureEntry? _selectedTemperature;

        /// <summary>
        /// Reads fluids from the model and populates the Fluid dropdown.
        /// </summary>
        private void UpdatePipeSettings(Document doc)
        {
            LoadAvailableFluids(doc);
            ApplySelectedFluidProperties();
        }

        private bool HandlePipeSettingsChange(Document doc, Element elem)
        {
            // Only pipe settings and fluid type changes matter in pipe mode.
            if (elem is not (Plumbing.PipeSettings or Plumbing.FluidType)) return false;
            UpdatePipeSettings(doc);
            return true;
        }
        /// <summary>
        /// Reads all FluidType elements from the Revit model and populates AvailableFluids.
        /// Auto-selects first fluid if none is currently selected.
        /// </summary>
        private void LoadAvailableFluids(Document doc)
        {
            var names = new FilteredElementCollector(doc)
                .OfClass(typeof(Plumbing.FluidType))
                .Cast<Plumbing.FluidType>()
                .Select(f => f.Name)
                .ToList();
            AvailableFluids = new ObservableCollection<string>(names);

            // A missing or gone selection moves to the first fluid; its setter loads temperatures,
            // so returning avoids loading them twice.
            if (AvailableFluids.Count > 0)
            {
                if (_selectedFluid == null || !AvailableFluids.Contains(_selectedFluid))
                {
                    SelectedFluid = AvailableFluids[0]; // setter triggers temperature load + density/viscosity apply
                    return;
                }
            }
            // A still-valid fluid reloads its temperatures, because the fluid itself may have
            // changed.
            if (_selectedFluid != null)
            {
                LoadTemperaturesForFluid(doc, _selectedFluid);
            }
        }

        /// <summary>
        /// Loads FluidTemperatureEntry items for the given fluid from its temperature entries,
        /// pairing each temperature with its density and viscosity. Display names are formatted
        /// via FormatValue with the project's temperature units.
        ///
        /// Auto-selects first temperature if none is currently selected (or the saved one
        /// isn't in the new list).
        /// </summary>
        private void LoadTemperaturesForFluid(Document doc, string? fluidName)
        {
            var fluidType = Plumbing.FluidType.GetFluidType(doc, fluidName);
            // An unknown fluid empties the list but keeps the old selected temperature and its
            // properties.
            if (fluidType == null)
            {
                AvailableTemperatures = [];
                return;
            }

            // OrderBy guarantees ascending temperature regardless of library order.
            var entries = fluidType.OfType<Plumbing.FluidTemperature>()
                .OrderBy(ft => ft.Temperature)
                .Select(ft => new FluidTemperatureEntry(
                    temperature: ft.Temperature,
                    density: ft.Density,
                    viscosity: ft.Viscosity,
                    displayName: FormatValue(SpecTypeId.PipingTemperature, ft.Temperature)
                ))
                .ToList();
            AvailableTemperatures = new ObservableCollection<FluidTemperatureEntry>(entries);

            if (AvailableTemperatures.Count > 0)
            {
                // Keeps the current entry only if the same instance is still in the new list; new
                // instances never match, so the first entry is usually picked.
                if (_selectedTemperature == null || !AvailableTemperatures.Contains(_selectedTemperature))
                    SelectedTemperature = AvailableTemperatures[0]; // setter triggers density/viscosity apply
            }
        }

        /// <summary>
        /// Copies density and viscosity from the currently selected temperature entry
        /// into the FluidDensity and FluidViscosity fields used by SizingCalculatorWrapper.
        ///
        /// No-op if no temperature is selected.
        /// </summary>
        private void ApplySelectedFluidProperties()
        {
            // The last applied density and viscosity stay in place when nothing is selected.
            if (_selectedTemperature == null) return;
            FluidDensity = _selectedTemperature.Density;
            FluidViscosity = _selectedTemperature.Viscosity;
        }
        #endregion Pipe Fluid Settings

        #region Roughness

        /// <summary>
        /// Roughness uses a much tighter tolerance than flow because its values are very small,
        /// around 0.0003 ft.
        /// </summary>
        private readonly AggregatedValue _roughnessAgg = new(1e-9);
        private readonly OverridableValue _roughness;

        public double Roughness => _roughness.EffectiveValue;

        public double RoughnessOverride
        {
            get => _roughness.OverrideValue;
            set => _roughness.OverrideValue = value;
        }

        public bool IsRoughnessOverride
        {
            get => _roughness.IsOverride;
            set => _roughness.IsOverride = value;
        }

        public bool IsRoughnessCalculated
        {
            get => !_roughness.IsOverride;
            set => _roughness.IsOverride = !value;
        }

        public bool HasRoughnessCalculatedValue => _roughness.HasCalculatedValue;

        /// <summary>
        /// Calculated roughness display text.
        /// Formatted in the Revit project's HVAC roughness units (ft for Imperial).
        /// Accessed by the View's data binding.
        /// </summary>
        public string CalculatedRoughnessDisplayText =>
            _roughnessAgg.Result switch
            {
                Unanimous u => _lastDocument != null
                    ? FormatRoughnessValue(_lastDocument, u.Value)
                    : u.Value.ToString("F6"),
                Varies => Resource.Value_Varies,
                _ => Resource.Value_NotComputed
            };

        private OverridableValue InitRoughness()
        {
            // The default roughness of 0.0003 is used when the selection has no single agreed
            // roughness.
            var ov = new OverridableValue(_roughnessAgg, () => (_roughnessAgg.Result as Unanimous)?.Value, DefaultRoughness);
            ov.PropertyChanged += (_, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(OverridableValue.EffectiveValue):
                        OnPropertyChanged(nameof(Roughness));
                        RaiseRecalculate();
                        break;
                    case nameof(OverridableValue.OverrideValue):
                        OnPropertyChanged(nameof(RoughnessOverride));
                        break;
                    case nameof(OverridableValue.IsOverride):
                        OnPropertyChanged(nameof(IsRoughnessOverride));
                        OnPropertyChanged(nameof(IsRoughnessCalculated));
                        break;
                    case nameof(OverridableValue.HasCalculatedValue):
                        OnPropertyChanged(nameof(HasRoughnessCalculatedValue));
                        break;
                }
            };
            _roughnessAgg.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(AggregatedValue.Result))
                    OnPropertyChanged(nameof(CalculatedRoughnessDisplayText));
            };
            return ov;
        }

        private void UpdateRoughnessFromSelection(List<ISizableElement> elements)
            => _roughnessAgg.Aggregate(elements.Select(e => e.Roughness).ToList());

        // Returns the unit symbol stripped — the View displays the formatted value only.
        private static string FormatRoughnessValue(Document doc, double value)
        {
            try
            {
                return UnitFormatUtils.Format(
                    doc.GetUnits(),
                    SpecTypeId.HvacRoughness,
                    value,
                    forEditing: false);
            }
            catch (InvalidOperationException ex)
            {
                Application.PostInHouseDbgWarn($"InvalidOperationException: {ex}", "Sizing Crew", "2026-04-07");
                // Six decimals because roughness values are too small for the two-decimal fallback
                // used for flow.
                return value.ToString("F6");
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn($"Unexpected error formatting roughness: {ex.Message}", "Sizing Crew", "2026-04-07");
                throw;
            }
        }

        #endregion Roughness

        #region Selections

        private List<ISizableElement> _selection = [];
        // Selection is the immutable contract with the Revit boundary.
        public List<ISizableElement> Selection
        {
            get => _selection;
            private set
            {
                // Apply availability depends on the selection count, so it is re-evaluated on a
                // real change.
                if (SetProperty(ref _selection, value))
                    CouldApplyUpdate();
            }
        }

        private bool _couldApply = false;

        /// <summary>
        /// Can the Apply command be run?
        /// </summary>
        public bool CouldApply
        {
            get => _couldApply;
            private set => SetProperty(ref _couldApply, value);
        }

        /// <summary>
        /// Assign a new selection, then dispose (remove callback for) old selection elements
        /// </summary>
        /// <param name="next"></param>
        private void ReplaceSelection(List<ISizableElement> next)
        {
            // Old elements are unhooked and disposed before the new list is stored; an element
            // must not be in both lists or it is used after disposal.
            foreach (var iElement in _selection)
            {
                iElement.PropertyChanged -= OnSelectionElementPropertyChanged;
                iElement.Dispose();
            }
            foreach (var iElement in next)
                iElement.PropertyChanged += OnSelectionElementPropertyChanged;

            Selection = next;
        }

        private void OnSelectionElementPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            Document? doc = _lastDocument;
            // Element events before any document is known are ignored.
            if (doc == null) return;

            switch (e.PropertyName)
            {
                case nameof(ISizableElement.Roughness):
                    UpdateRoughnessFromSelection(_selection);
                    break;
                case nameof(ISizableElement.Flow):
                    UpdateFlowFromSelection(_selection);
                    break;
                case nameof(ISizableElement.Shape):
                    // User changed an element's shape externally (e.g. Revit edits duct type).
                    // Check the first selected element's shape and align DuctMode.
                    if (_selection.Count > 0)
                        SyncDuctModeFromShape(_selection[0].Shape);
                    // A shape change alters the size source, so the rows are rebuilt, not just
                    // recalculated.
                    RecalculateTableRows(doc);
                    break;
                case nameof(ISizableElement.PossibleSizes):
                case nameof(ISizableElement.PreferredSizes):
                    RecalculateTableRows(doc);
                    break;
            }
        }
        #endregion

        public void HandleSelectionChanged(Document doc, List<ISizableElement> elements)
        {
            // An empty selection leaves the previous state in place; ClearSelection resets it.
            if (elements.Count == 0) return;

            var validated = ValidateSelection(elements);
            if (validated == null)
            {
                // Rejected elements are never stored, so they are disposed here, and the old
                // selection is kept.
                foreach (var el in elements) el.Dispose();

                return;
            }
            bool prevIsPipe = _isPipeMode;
            // The field is set directly to skip the IsPipeMode setter's rebuild, so its
            // notifications are raised by hand; InitializeData below rebuilds once.
            _isPipeMode = validated[0].IsPipe;
            if (_isPipeMode != prevIsPipe)
            {
                OnPropertyChanged(nameof(IsPipeMode));
                OnPropertyChanged(nameof(IsPipeElementMode));
                OnPropertyChanged(nameof(DuctTypeSubtitle));
                OnPropertyChanged(nameof(IsFrictionWarningVisible));
                if (_isPipeMode)
                    DuctMode = typeof(CircularProfile);
            }

            UpdateFlowFromSelection(validated);
            UpdateRoughnessFromSelection(validated);
            // The shape is synced before the size row is cleared and the selection replaced, so
            // the duct mode change does not undo the new selection.
            SyncDuctModeFromShape(validated[0].Shape);
            SelectedSizeRow = null;
            ReplaceSelection(validated);
            InitializeData(doc);
        }
        public void ClearSelection()
        {
            // Aggregating nothing clears the calculated flow and roughness, so their fallback
            // values take over.
            _flowAgg.Aggregate([]);
            _roughnessAgg.Aggregate([]);
            MixedSelectionWarningText = "";
            ReplaceSelection([]);

            if (_lastDocument != null)
                InitializeData(_lastDocument);
        }
        /// <summary>
        /// React to document changes (e.g., duct size set parameter changed).
        /// </summary>
        public void HandleDocumentChanged(DocumentChangedEventArgs e)
        {
            Document doc = e.GetDocument();
            ICollection<ElementId> modified = e.GetModifiedElementIds();
            bool needsRecalc = false;

            // Watch Units
            if (modified.Contains(doc.GetUnitsElementId()))
                Units = doc.GetUnits();

            // Watch Settings.
            foreach (ElementId id in modified)
            {
                Element? elem = doc.GetElement(id);
                // A modified id may resolve to null when the element was deleted.
                needsRecalc |= HandleModeSettingsChange(doc, elem);
            }

            if (Selection.OfType<FabricationStraightElement>().Any())
            {
                FabricationConfiguration? config = FabricationConfiguration.GetFabricationConfiguration(doc);
                // Fabrication elements also depend on the fabrication configuration, so its change
                // forces a recalculation.
                if (config != null && modified.Contains(config.Id))
                    needsRecalc = true;
            }

            if (needsRecalc)
                RecalculateTableRows(doc);
        }

        /// <summary>
        /// Re-format all stored numeric values with the current Units.
        /// Called from the Units setter.
        /// </summary>
        internal void RefreshDisplayTexts()
        {
            OnPropertyChanged(nameof(CalculatedFlowDisplayText));
            OnPropertyChanged(nameof(CalculatedRoughnessDisplayText));
        }

        #region SizeTable
        /// <summary>
        /// All calculated size rows, regardless of filter state. Replaced wholesale
        /// by InitializeData on every calculation cycle.
        /// </summary>
        public ObservableCollection<SizeRow> AllSizeRows { get; private set => SetProperty(ref field, value); } = [];

        /// <summary>
        /// Filtered view of SizeRows for the DataGrid.
        /// Wraps AllSizeRows and filters in place when the filter settings change.
        /// </summary>
        public ICollectionView FilteredSizeRows { get; private set => SetProperty(ref field, value); }

        public SizeRow? SelectedSizeRow
        {
            get;
            set
            {
                if (SetProperty(ref field, value))
                    CouldApplyUpdate();
            }
        }

        /// <summary>
        /// Calculates the sizes of every possible size row after each update
        /// </summary>
        public void InitializeData(Document document)
        {
            _lastDocument = document;
            // A failed settings read leaves the previous table untouched.
            if (!UpdateModeSettings(document)) return;

            var rows = ComputeTableProfiles().Select(r => new SizeRow { Profile = r }).ToList();
            AllSizeRows = new ObservableCollection<SizeRow>(rows);
            // The default view wraps the new collection, so the filter is set again on each
            // rebuild.
            FilteredSizeRows = CollectionViewSource.GetDefaultView(AllSizeRows);
            // Cells are recalculated before filtering because the filter reads velocity and
            // friction.
            RecalculateTableCells(document);
            RefreshFilter();
        }

        private List<Profile> ComputeTableProfiles()
        {
            // With no selection the design sizes are shown, reduced to the current duct shape; in
            // pipe mode that is circular.
            if (_selection.Count == 0 && _lastDocument != null)
            {
                var rows = _isPipeMode
                    ? SizingCalculatorWrapper.GetDesignPipeSizes(_lastDocument)
                    : SizingCalculatorWrapper.GetDesignDuctSizes(_lastDocument);
                return [.. rows.Where(p => p.GetType() == _ductMode)];
            }

            // Union of preferred sizes across elements
            var pref = _selection.SelectMany(e => e.PreferredSizes).Distinct().ToList();

            // Find valid sizes
            var overlap = _selection.Select(e => e.PossibleSizes)
            .Aggregate<SizeConstraint, SizeConstraint>(new SizeConstraint.All(), (a, b) => a.Intersect(b));

            // With no restriction from any element, every preferred size is offered.
            if (overlap is SizeConstraint.All) return pref;

            if (overlap is SizeConstraint.Restricted restricted)
                return [.. pref.Where(p => restricted.Profiles.Any(rp => rp.SameSize(p, Tolerance)))];

            return pref;
        }

        /// <summary>
        /// Recalculate all sizes
        /// </summary>
        /// <param name="doc"></param>
        public void RecalculateTableCells(Document doc)
        {
            var calc = CreateSizingCalculator(doc);

            foreach (var row in AllSizeRows)
            {
                row.Velocity = calc.Velocity(FlowConstraint, row.Profile);
                row.Friction = calc.Friction(FlowConstraint, row.Profile);
            }

            RefreshFilter();
        }

        public void RecalculateTableRows(Document doc) => InitializeData(doc);

        /// <summary>
        /// Create the SizingCalculatorWrapper for the current model, using SizingOptions from current settings.
        /// Keep SizingOptions in sync with settings.
        /// </summary>
        public SizingCalculatorWrapper CreateSizingCalculator(Document document)
        {
            var options = new SizingOptions
            {
                ProfileType = CurrentProfileType,
                Viscosity = CurrentViscosity,
                Density = CurrentDensity,
            };
            // Only override roughness when there is a calculated value to read
            if (Roughness > 0)
                options.Roughness = Roughness;
            return new SizingCalculatorWrapper(document, options);
        }
        #endregion

        /// <summary>
        /// Dimensions currently have width and height fields physically swapped
        /// in the view. This helper method manages that swap state.
        /// </summary>
        public bool DimensionsSwapped
        {
            get => _dimensionsSwapped;
            private set => SetProperty(ref _dimensionsSwapped, value);
        }

        private bool _dimensionsSwapped = false;

        /// <summary>
        /// In pressing swap bottom, most user will want to be able to toggle back and forth
        /// between view modes. However, in case the user leaves, the view would reset to what
        /// they expected.
        /// </summary>
        public void SwapDimensions()
        {
            if (IsDuctMode<CircularProfile>()) return;

            // Backing fields are swapped directly to avoid six filter refreshes; notifications and
            // one refresh follow.
            bool uiH = _isHeightRestricted;
            bool uiW = _isWidthRestricted;
            _isWidthRestricted = uiH;
            _isHeightRestricted = uiW;

            double dataH = _heightConstraintMin;
            double dataW = _widthConstraintMin;
            _widthConstraintMin = dataH;
            _heightConstraintMin = dataW;

            // Width and height maxima are exchanged, like the flags and minima above.
            dataW = _heightConstraintMax;
            dataH = _widthConstraintMax;
            _widthConstraintMax = dataW;
            _heightConstraintMax = dataH;

            DimensionsSwapped = !DimensionsSwapped;

            OnPropertyChanged(nameof(IsWidthRestricted));
            OnPropertyChanged(nameof(IsHeightRestricted));
            OnPropertyChanged(nameof(WidthConstraintMin));
            OnPropertyChanged(nameof(HeightConstraintMin));
            OnPropertyChanged(nameof(WidthConstraintMax));
            OnPropertyChanged(nameof(HeightConstraintMax));
            RefreshFilter();
        }
    }
}
