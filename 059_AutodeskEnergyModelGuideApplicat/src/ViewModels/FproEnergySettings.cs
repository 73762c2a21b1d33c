/*
 * View-model state for an energy settings tab. It holds a perimeter zone depth, a
 * divided-perimeter flag, a glazing percentage, a building type list with a selected index, and
 * one list plus one selected name for each of ten schematic element categories. Every setter
 * raises a change notification through OnPropertyChanged from BaseVM, so bound views refresh.
 * Validation comes through the IDataErrorInfo indexer, which checks only the glazing percentage;
 * IsValid reuses that indexer. GetEnergySettingsValues copies the current selections into an
 * EnergySettingsValues object, turning the percentage into a fraction and passing the depth
 * through LengthUnitConverter.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

using Autodesk.Revit.DB;

using Autodesk.EnergyModelGuide.Application.Models;
using Autodesk.EnergyModelGuide.Application.Utils;

namespace Autodesk.EnergyModelGuide.Application.ViewModels
{
    /// <summary>
    /// The Energy Settings tab VM
    /// </summary>
    public class FproEnergySettings : BaseVM, IDataErrorInfo
    {
        #region private members
        /// <summary>
        /// Together with MaxGlazingPercentage this marks the accepted glazing range, 0 to 95
        /// inclusive, which the indexer enforces.
        /// </summary>
        private const int MinGlazingPercentage = 0;
        /// <summary>
        /// Values above this fail validation, and the number is also formatted into the error text,
        /// so changing it updates both the check and the message.
        /// </summary>
        private const int MaxGlazingPercentage = 95;

        /// <summary>
        /// Defaults to 20, read as feet according to the PerimeterZone summary.
        /// </summary>
        private double _perimeterZone = 20;
        private bool _perimeterZoneIsDivided = false;
        /// <summary>
        /// Defaults to 40 percent, which GetEnergySettingsValues turns into 0.4.
        /// </summary>
        private int _conceptualMassPercentageGlazing = 40;
        /// <summary>
        /// Stays null until the setter is called; the getter then substitutes an empty collection.
        /// </summary>
        private ObservableCollection<string> _buildingTypes;
        /// <summary>
        /// Holds an index into BuildingTypes rather than a name, unlike the schematic selections
        /// below, which hold type name strings; it starts at 0.
        /// </summary>
        private int _selectedBuildingType;

        // Schematic types
        private ObservableCollection<string> _schematicTypes_ExteriorWalls;
        /// <summary>
        /// Each selected schematic name stays null until set, and GetEnergySettingsValues passes it
        /// on as-is, null included.
        /// </summary>
        private string _selectedSchematicType_ExteriorWalls;

        private ObservableCollection<string> _schematicTypes_InteriorWalls;
        private string _selectedSchematicType_InteriorWalls;

        private ObservableCollection<string> _schematicTypes_Floors;
        private string _selectedSchematicType_Floors;

        private ObservableCollection<string> _schematicTypes_Roofs;
        private string _selectedSchematicType_Roofs;

        private ObservableCollection<string> _schematicTypes_Slabs;
        private string _selectedSchematicType_Slabs;

        private ObservableCollection<string> _schematicTypes_Glazing;
        private string _selectedSchematicType_Glazing;

        private ObservableCollection<string> _schematicTypes_Skylights;
        private string _selectedSchematicType_Skylights;

        private ObservableCollection<string> _schematicTypes_UndergroundWalls;
        private string _selectedSchematicType_UndergroundWalls;

        private ObservableCollection<string> _schematicTypes_Ceilings;
        private string _selectedSchematicType_Ceilings;

        private ObservableCollection<string> _schematicTypes_Doors;
        private string _selectedSchematicType_Doors;

        /// <summary>
        /// Defaults to false until the view or the caller sets it.
        /// </summary>
        private bool _useDetailedElements;
        #endregion

        /// <summary>
        /// False, return only empty string (NO ERROR CHECKING)
        /// </summary>
        public string Error => string.Empty;

        /// <summary>
        /// Property check for error validation
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string this[string columnName]
        {
            // Only ConceptualMassPercentageGlazing can produce an error; any other column name
            // falls through to an empty string. For example, -1 returns the negative error, 96
            // returns the max error formatted with 95, and 0, 40 or 95 return empty.
            get
            {
                // Glazing error handling
                if (columnName == nameof(ConceptualMassPercentageGlazing))
                {
                    // The negative check runs first, so a value can never be reported under both
                    // errors.
                    if (_conceptualMassPercentageGlazing < 0) return Properties.Resources.GlazingPercentageNegativeError;

                    // The comparison is strictly greater than, so exactly 95 is accepted.
                    if (_conceptualMassPercentageGlazing > MaxGlazingPercentage)
                        return string.Format(Properties.Resources.GlazingPercentageMaxError, MaxGlazingPercentage);
                }
                // An empty string means no error, which IsValid tests with IsNullOrEmpty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Passes the GlazingPercentage error checking
        /// True, Passed
        /// False, Some restriction was given.
        /// </summary>
        public bool IsValid => string.IsNullOrEmpty(this[nameof(ConceptualMassPercentageGlazing)]);

        #region public properties

        /// <summary>
        /// The perimeter zone. In Feet.
        /// </summary>
        public double PerimeterZone
        {
            // Reads and writes run without any range check, so zero or negative depths are stored
            // and later converted as given.
            get => _perimeterZone;
            set
            {
                // There is no equality guard, so assigning the same value still raises a
                // notification.
                _perimeterZone = value;
                OnPropertyChanged(nameof(PerimeterZone));
            }
        }

        /// <summary>
        /// Perimeter zone is divided
        /// </summary>
        public bool PerimeterZoneIsDivided
        {
            get => _perimeterZoneIsDivided;
            set
            {
                _perimeterZoneIsDivided = value;
                OnPropertyChanged(nameof(PerimeterZoneIsDivided));
            }
        }

        /// <summary>
        /// The percentage of glazing
        /// </summary>
        public int ConceptualMassPercentageGlazing
        {
            // Holds the raw percentage; the fraction is produced only in GetEnergySettingsValues.
            get => _conceptualMassPercentageGlazing;
            set
            {
                // The value is stored even when it is out of range; validation only reports errors
                // and never rejects a value. Callers should check IsValid before using
                // GetEnergySettingsValues.
                _conceptualMassPercentageGlazing = value;
                OnPropertyChanged(nameof(ConceptualMassPercentageGlazing));
                // IsValid is computed from this value, so its notification must be raised here;
                // otherwise bindings to IsValid keep a stale result.
                OnPropertyChanged(nameof(IsValid));
            }
        }

        /// <summary>
        /// The list of the building types
        /// </summary>
        public ObservableCollection<string> BuildingTypes
        {
            // While the field is null, each read returns a new empty collection; items added to
            // that returned instance are not kept, because the field stays null.
            get => _buildingTypes ?? [];
            set
            {
                // Replacing the whole collection is the only change that raises this notification;
                // edits inside an assigned ObservableCollection raise its own collection events
                // instead.
                _buildingTypes = value;
                OnPropertyChanged(nameof(BuildingTypes));
            }
        }

        /// <summary>
        /// The selected building type by the user
        /// </summary>
        public int SelectedBuildingType
        {
            // A plain index with no bounds check against BuildingTypes; out-of-range values are
            // stored unchanged.
            get => _selectedBuildingType;
            set
            {
                _selectedBuildingType = value;
                OnPropertyChanged(nameof(SelectedBuildingType));
            }
        }

        #region Schematic Types + Specific Energy Model Types

        /// <summary>
        /// Available Schematic types for Exterior walls that are supported
        /// </summary>
        public ObservableCollection<string> SchematicTypes_ExteriorWalls
        {
            // Uses the same null-to-new-empty fallback as BuildingTypes, and so do all the
            // schematic type list getters below.
            get => _schematicTypes_ExteriorWalls ?? [];
            set
            {
                // Assigning a new list does not clear or check the matching selected name, so the
                // selection may name an entry the new list lacks.
                _schematicTypes_ExteriorWalls = value;
                OnPropertyChanged(nameof(SchematicTypes_ExteriorWalls));
            }
        }

        /// <summary>
        /// Selected schematic type for exterior walls
        /// </summary>
        public string SelectedSchematicType_ExteriorWalls
        {
            get => _selectedSchematicType_ExteriorWalls;
            set
            {
                // Strings compare by value here, so selecting the same name again raises no
                // notification; the selection setters below share this guard, while the list
                // setters always notify.
                if (_selectedSchematicType_ExteriorWalls != value)
                {
                    _selectedSchematicType_ExteriorWalls = value;
                    OnPropertyChanged(nameof(SelectedSchematicType_ExteriorWalls));
                }
            }
        }

        /// <summary>
        /// Available Schematic types for Interior walls that are supported
        /// </summary>
        public ObservableCollection<string> SchematicTypes_InteriorWalls
        {
            // Returns a new empty list while unset, like the other list getters.
            get => _schematicTypes_InteriorWalls ?? [];
            set
            {
                _schematicTypes_InteriorWalls = value;
                OnPropertyChanged(nameof(SchematicTypes_InteriorWalls));
            }
        }

        /// <summary>
        /// Selected schematic type for interior walls
        /// </summary>
        public string SelectedSchematicType_InteriorWalls
        {
            get => _selectedSchematicType_InteriorWalls;
            set
            {
                // The guard also treats null as a value, so setting null over a name notifies, but
                // setting null over null does not.
                if (_selectedSchematicType_InteriorWalls != value)
                {
                    _selectedSchematicType_InteriorWalls = value;
                    OnPropertyChanged(nameof(SelectedSchematicType_InteriorWalls));
                }
            }
        }

        /// <summary>
        /// Available Schematic types for floors that are supported
        /// </summary>
        public ObservableCollection<string> SchematicTypes_Floors
        {
            // Same fallback as the other lists: reads never return null.
            get => _schematicTypes_Floors ?? [];
            set
            {
                _schematicTypes_Floors = value;
                OnPropertyChanged(nameof(SchematicTypes_Floors));
            }
        }

        /// <summary>
        /// Selected schematic type for floors
        /// </summary>
        public string SelectedSchematicType_Floors
        {
            get => _selectedSchematicType_Floors;
            set
            {
                // Same by-value guard as the other selection setters.
                if (_selectedSchematicType_Floors != value)
                {
                    _selectedSchematicType_Floors = value;
                    OnPropertyChanged(nameof(SelectedSchematicType_Floors));
                }
            }
        }

        /// <summary>
        /// Available Schematic types for roofs that are supported
        /// </summary>
        public ObservableCollection<string> SchematicTypes_Roofs
        {
            // Same fallback as the other list getters.
            get => _schematicTypes_Roofs ?? [];
            set
            {
                _schematicTypes_Roofs = value;
                OnPropertyChanged(nameof(SchematicTypes_Roofs));
            }
        }

        /// <summary>
        /// Selected schematic type for roofs
        /// </summary>
        public string SelectedSchematicType_Roofs
        {
            get => _selectedSchematicType_Roofs;
            set
            {
                // Same by-value guard as the other selection setters.
                if (_selectedSchematicType_Roofs != value)
                {
                    _selectedSchematicType_Roofs = value;
                    OnPropertyChanged(nameof(SelectedSchematicType_Roofs));
                }
            }
        }

        /// <summary>
        /// Available Schematic types for slabs that are supported
        /// </summary>
        public ObservableCollection<string> SchematicTypes_Slabs
        {
            get => _schematicTypes_Slabs ?? [];
            set
            {
                _schematicTypes_Slabs = value;
                OnPropertyChanged(nameof(SchematicTypes_Slabs));
            }
        }

        /// <summary>
        /// Selected schematic type for slabs
        /// </summary>
        public string SelectedSchematicType_Slabs
        {
            get => _selectedSchematicType_Slabs;
            set
            {
                if (_selectedSchematicType_Slabs != value)
                {
                    _selectedSchematicType_Slabs = value;
                    OnPropertyChanged(nameof(SelectedSchematicType_Slabs));
                }
            }
        }

        /// <summary>
        /// Available Schematic types for glazings that are supported
        /// </summary>
        public ObservableCollection<string> SchematicTypes_Glazing
        {
            // Same fallback as the other list getters.
            get => _schematicTypes_Glazing ?? [];
            set
            {
                _schematicTypes_Glazing = value;
                OnPropertyChanged(nameof(SchematicTypes_Glazing));
            }
        }

        /// <summary>
        /// Selected schematic type for glazings
        /// </summary>
        public string SelectedSchematicType_Glazing
        {
            get => _selectedSchematicType_Glazing;
            set
            {
                // This glazing selection is separate from ConceptualMassPercentageGlazing, and
                // neither one affects the other's validation.
                if (_selectedSchematicType_Glazing != value)
                {
                    _selectedSchematicType_Glazing = value;
                    OnPropertyChanged(nameof(SelectedSchematicType_Glazing));
                }
            }
        }

        /// <summary>
        /// Available Schematic types for Skylights that are supported
        /// </summary>
        public ObservableCollection<string> SchematicTypes_Skylights
        {
            get => _schematicTypes_Skylights ?? [];
            set
            {
                _schematicTypes_Skylights = value;
                OnPropertyChanged(nameof(SchematicTypes_Skylights));
            }
        }

        /// <summary>
        /// Selected schematic type for skylights
        /// </summary>
        public string SelectedSchematicType_Skylights
        {
            get => _selectedSchematicType_Skylights;
            set
            {
                // Same by-value guard as the other selection setters.
                if (_selectedSchematicType_Skylights != value)
                {
                    _selectedSchematicType_Skylights = value;
                    OnPropertyChanged(nameof(SelectedSchematicType_Skylights));
                }
            }
        }

        /// <summary>
        /// Available Schematic types for UndergroundWalls that are supported
        /// </summary>
        public ObservableCollection<string> SchematicTypes_UndergroundWalls
        {
            get => _schematicTypes_UndergroundWalls ?? [];
            set
            {
                _schematicTypes_UndergroundWalls = value;
                OnPropertyChanged(nameof(SchematicTypes_UndergroundWalls));
            }
        }

        /// <summary>
        /// Selected schematic type for underground walls
        /// </summary>
        public string SelectedSchematicType_UndergroundWalls
        {
            get => _selectedSchematicType_UndergroundWalls;
            set
            {
                // Same by-value guard as the other selection setters.
                if (_selectedSchematicType_UndergroundWalls != value)
                {
                    _selectedSchematicType_UndergroundWalls = value;
                    OnPropertyChanged(nameof(SelectedSchematicType_UndergroundWalls));
                }
            }
        }

        /// <summary>
        /// Available Schematic types for ceilings that are supported
        /// </summary>
        public ObservableCollection<string> SchematicTypes_Ceilings
        {
            get => _schematicTypes_Ceilings ?? [];
            set
            {
                _schematicTypes_Ceilings = value;
                OnPropertyChanged(nameof(SchematicTypes_Ceilings));
            }
        }

        /// <summary>
        /// Selected schematic type for ceilings
        /// </summary>
        public string SelectedSchematicType_Ceilings
        {
            get => _selectedSchematicType_Ceilings;
            set
            {
                // Same by-value guard as the other selection setters.
                if (_selectedSchematicType_Ceilings != value)
                {
                    _selectedSchematicType_Ceilings = value;
                    OnPropertyChanged(nameof(SelectedSchematicType_Ceilings));
                }
            }
        }

        /// <summary>
        /// Available Schematic types for doors that are supported
        /// </summary>
        public ObservableCollection<string> SchematicTypes_Doors
        {
            get => _schematicTypes_Doors ?? [];
            set
            {
                _schematicTypes_Doors = value;
                OnPropertyChanged(nameof(SchematicTypes_Doors));
            }
        }

        /// <summary>
        /// Selected schematic type for doors
        /// </summary>
        public string SelectedSchematicType_Doors
        {
            get => _selectedSchematicType_Doors;
            set
            {
                // Same by-value guard as the other selection setters.
                if (_selectedSchematicType_Doors != value)
                {
                    _selectedSchematicType_Doors = value;
                    OnPropertyChanged(nameof(SelectedSchematicType_Doors));
                }
            }
        }

        /// <summary>
        /// Whether to use detailed Revit elements for elements types 
        /// that do not have a Schematic representation
        /// </summary>
        public bool UseDetailedElements
        {
            // Has no guard, so every assignment notifies, as the other boolean setters do.
            get => _useDetailedElements;
            set
            {
                _useDetailedElements = value;
                OnPropertyChanged(nameof(UseDetailedElements));
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Get values to be passed to the FootPrint Simulation (Generative Design)
        /// </summary>
        /// <returns></returns>
        internal EnergySettingsValues GetEnergySettingsValues()
        {
            // Builds a fresh snapshot on each call, so later changes to this view model do not
            // alter a value object already returned. Dividing by 100.0d avoids integer division,
            // which would turn 40 into 0 instead of 0.4; 95 becomes 0.95. PerimeterZone, for
            // example 20, goes through LengthUnitConverter with SpecTypeId.Length. The ten
            // schematic selections and both flags are copied unchanged, while SelectedBuildingType
            // is not read here.
            return new EnergySettingsValues
            {
                ConceptualPercentageGlazing = (ConceptualMassPercentageGlazing / 100.0d),
                PerimeterDepth = LengthUnitConverter.ConvertToInternalUnits(PerimeterZone, SpecTypeId.Length),
                PerimeterIsDivided = PerimeterZoneIsDivided,

                // Schematic types
                SchematicTypeExteriorWall = SelectedSchematicType_ExteriorWalls,
                SchematicTypeRoof = SelectedSchematicType_Roofs,
                SchematicTypeInteriorWall = SelectedSchematicType_InteriorWalls,
                SchematicTypeFloor = SelectedSchematicType_Floors,
                SchematicTypeSlab = SelectedSchematicType_Slabs,
                SchematicTypeSkylight = SelectedSchematicType_Skylights,
                SchematicTypeGlazing = SelectedSchematicType_Glazing,
                SchematicTypeUndergroundWall = SelectedSchematicType_UndergroundWalls,
                SchematicTypeCeiling = SelectedSchematicType_Ceilings,
                SchematicTypeDoor = SelectedSchematicType_Doors,

                UseDetailedElements = UseDetailedElements
            };
        }
    }
}
