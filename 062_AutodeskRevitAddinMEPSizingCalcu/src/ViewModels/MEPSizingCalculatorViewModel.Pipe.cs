using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels
{
    /// <summary>
    /// A fluid temperature entry combining the temperature value with the fluid's
    /// properties at that temperature. Read entirely from the Revit fluid library,
    /// guaranteeing consistent pairings.
    /// </summary>
    public class FluidTemperatureEntry
    {
        /// <summary>Temperature in internal units.</summary>
        public double Temperature { get; }

        /// <summary>Fluid density in internal units.</summary>
        public double Density { get; }

        /// <summary>Dynamic viscosity in internal units.</summary>
        public double Viscosity { get; }

        /// <summary>Display string formatted with the project's temperature units.</summary>
        public string DisplayName { get; }

        /// <summary>
        /// Values are stored as given, with no unit conversion.
        /// </summary>
        public FluidTemperatureEntry(double temperature, double density, double viscosity, string displayName)
        {
            Temperature = temperature;
            Density = density;
            Viscosity = viscosity;
            DisplayName = displayName;
        }
    }

    public partial class MEPSizingCalculatorViewModel
    {
        // ------------------------------------------------------------------
        //  Pipe / Duct mode state
        // ------------------------------------------------------------------

        private bool _isPipeMode;

        /// <summary>
        /// When true, the calculator operates in pipe mode: sizes come from PipeSettings,
        /// friction uses fluid properties, and formatting uses pipe size SpecTypeIds.
        /// </summary>
        public bool IsPipeMode
        {
            get => _isPipeMode;
            set
            {
                // Nothing below runs when the mode is unchanged, so setting the same value never
                // rebuilds the table.
                if (!SetProperty(ref _isPipeMode, value)) return;

                OnPropertyChanged(nameof(IsPipeElementMode));
                OnPropertyChanged(nameof(DuctTypeSubtitle));
                OnPropertyChanged(nameof(IsFrictionWarningVisible));

                // Pipes are always round, so the duct shape is forced to circular to keep profile
                // filtering and ProfileType consistent.
                if (_isPipeMode)
                {
                    DuctMode = typeof(CircularProfile);
                }

                // Switching mode changes the size source, specs and fluid or air properties, so
                // the whole table is rebuilt for the last document.
                if (_lastDocument != null)
                    InitializeData(_lastDocument);
            }
        }

        /// <summary>
        /// ViewModel-level pipe/duct mode check. Used for activity logging.
        /// Replaces direct domain.IsPipe access from the UI layer.
        /// </summary>
        public bool IsPipeElementMode => _isPipeMode;

        // ------------------------------------------------------------------
        //  Pipe-specific ForgeTypeIds
        // ------------------------------------------------------------------

        private record ModeSpecs(ForgeTypeId Size, ForgeTypeId Velocity, ForgeTypeId Friction, ForgeTypeId Flow);

        /// <summary>
        /// Pipe and duct spec sets are chosen together through CurrentSpecs so size, velocity,
        /// friction and flow formatting always share one mode.
        /// </summary>
        private static readonly ModeSpecs PipeSpecs = new(
            SpecTypeId.PipeSize,
            SpecTypeId.PipingVelocity,
            SpecTypeId.PipingFriction,
            SpecTypeId.Flow
        );

        private static readonly ModeSpecs DuctSpecs = new(
            SpecTypeId.DuctSize,
            SpecTypeId.HvacVelocity,
            SpecTypeId.HvacFriction,
            SpecTypeId.AirFlow
        );

        /// <summary>
        /// Reads the backing field directly, so HandleSelectionChanged can switch mode without
        /// triggering the IsPipeMode setter's rebuild.
        /// </summary>
        private ModeSpecs CurrentSpecs => _isPipeMode ? PipeSpecs : DuctSpecs;

        public ForgeTypeId SizeSpecTypeId => CurrentSpecs.Size;
        public ForgeTypeId VelocitySpecTypeId => CurrentSpecs.Velocity;
        public ForgeTypeId FrictionSpecTypeId => CurrentSpecs.Friction;
        public ForgeTypeId FlowSpecTypeId => CurrentSpecs.Flow;

        /// <summary>
        /// Subtitle shown in the ductType group box header, and used for activity logging.
        /// Pipe mode shows "Pipe"; duct mode delegates to the duct shape subtitle (DuctMode.cs).
        /// </summary>
        public string DuctTypeSubtitle => _isPipeMode ? Resource.Label_Pipe : DuctShapeSubtitle;

        /// <summary>Density used by the calculator — air density in duct mode, fluid density in pipe mode.</summary>
        private double CurrentDensity => _isPipeMode ? FluidDensity : AirDensity;

        /// <summary>Viscosity used by the calculator — air viscosity in duct mode, fluid viscosity in pipe mode.</summary>
        private double CurrentViscosity => _isPipeMode ? FluidViscosity : AirViscosity;

        /// <summary>Profile type used in SizingOptions — determined by DuctMode in duct mode, always Round for pipes.</summary>
        private ConnectorProfileType CurrentProfileType => _isPipeMode ? ConnectorProfileType.Round : DuctModeToProfileType();

        // ------------------------------------------------------------------
        //  Mode-specific settings (called by UpdateDocument / HandleDocumentChanged)
        // ------------------------------------------------------------------

        /// <returns>False if settings could not be read (e.g. DuctSettings removed); true otherwise.</returns>
        private bool UpdateModeSettings(Document doc) { if (_isPipeMode) { UpdatePipeSettings(doc); return true; } return UpdateDuctSettings(doc); }

        /// <summary>
        /// True means a relevant settings element changed and the table must be recalculated.
        /// </summary>
        private bool HandleModeSettingsChange(Document doc, Element elem) { return _isPipeMode ? HandlePipeSettingsChange(doc, elem) : HandleDuctSettingsChange(doc, elem); }

        /// <summary>
        /// True when the Friction Loss Warning should be shown. Pipe mode with valid
        /// fluid properties never has missing critical information.
        /// </summary>
        public bool IsFrictionWarningVisible => CurrentDensity == 0 || CurrentViscosity == 0;
    }
}
