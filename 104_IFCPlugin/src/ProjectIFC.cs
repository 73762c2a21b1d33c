/*
 * Builds the IfcProject record of an export. Create reads the project name from Advance Steel
 * project data. The protected constructor fills the IfcProject with that name, a GlobalId, the
 * owner history and geometric representation context from ContextIFC, and a unit assignment chosen
 * by ExportUnitType. Create then adds the project to the early-binding instance model, and callers
 * reach the IFC entity through ToIfcProject.
 */
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Modelling;
using IFC2X3;
using EbInstanceModel;

namespace IFCPlugin
{
    internal class ProjectIFC
    {
        /// <summary>
        /// Set once in the constructor and only exposed read-only through ToIfcProject.
        /// </summary>
        private IfcProject _ifcProject;
        // Constructor
        protected ProjectIFC(string name,
                          string description,
                          string objectType,
                          string longname,
                          string phase, ExportUnitType eUnit)
        {
            _ifcProject = new IfcProject();
            _ifcProject.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(null);
            // Owner history and representation context are read from ContextIFC.Instance at
            // construction time, so the project stores whatever that singleton holds at that
            // moment.
            _ifcProject.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            _ifcProject.Name = name;
            _ifcProject.Description = description;
            _ifcProject.ObjectType = objectType;
            _ifcProject.LongName = longname;
            _ifcProject.Phase = phase;
            // The project lists exactly one representation context, the same geometric context
            // that PlateBaseConverter assigns to each plate's Body shape representation.
            _ifcProject.RepresentationContexts = new List<IfcRepresentationContext>() { ContextIFC.Instance.IfcGeometricRepresentationContext };
            _ifcProject.UnitsInContext = this.CreateUnitAssignment(eUnit);
        }

        public IfcProject ToIfcProject
        {
            get { return _ifcProject; }
        }
        /// <summary>
        /// Static constructor to create a ProjectIFC instance with some given values
        /// </summary>
        /// <returns>ProjectIFC</returns>
        public static ProjectIFC Create(ExportUnitType eUnit)
        {
            // Only the NAME entry of the project data is used; description, object type, long name
            // and phase are passed on as null.
            ProjectData projectData = ProjectDataManager.GetProjectData();

            string name = projectData.GetData(ProjectData.eID.NAME);

            return Create(name, null, null, null, null, eUnit);
        }

        /// <summary>
        /// Static constructor to create a ProjectIFC instance with some given values
        /// </summary>
        /// <param name="name">Project name</param>
        /// <param name="description">Project description</param>
        /// <param name="objecttype">Project-relevant objecttype</param>
        /// <param name="longname">Project long name</param>
        /// <param name="phase">Project phase</param>
        /// <returns>ProjectIFC</returns>
        public static ProjectIFC Create(string name, string description, string objectType, string longname, string phase, ExportUnitType eUnit)
        {
            // Because the constructor is protected, outside code creates instances through Create,
            // which adds each new IfcProject to EarlyBindingInstanceModel before returning the
            // wrapper.
            ProjectIFC projectIFC = new ProjectIFC(name, description, objectType, longname, phase, eUnit);

            EarlyBindingInstanceModel.Add(projectIFC.ToIfcProject);

            return projectIFC;
        }

        /// <summary>
        /// Function to build the Ifc UnitAssignment
        /// </summary>
        /// <param name="eUnit"></param>
        /// <returns>Ifc Unit Assignment</returns>
        private IfcUnitAssignment CreateUnitAssignment(ExportUnitType eUnit)
        {
            // Units starts empty; only the switch below and the degree unit after it fill the
            // list.
            IfcUnitAssignment unitAssignment = new IfcUnitAssignment()
            {
                Units = new List<IfcUnit>()
            };

            // Metric adds millimetre length, square-metre area and cubic-metre volume SI units.
            // Imperial adds inch, square-inch and cubic-inch conversion-based units. Any other
            // ExportUnitType value adds none of these, leaving only the degree unit.
            switch (eUnit)
            {
                case ExportUnitType.Metric:
                    unitAssignment.Units.Add(new IfcUnit { Value = new IfcSIUnit(IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.MILLI, IfcSIUnitName.METRE) });
                    unitAssignment.Units.Add(new IfcUnit { Value = new IfcSIUnit(IfcUnitEnum.AREAUNIT, IfcSIUnitName.SQUARE_METRE) });
                    unitAssignment.Units.Add(new IfcUnit { Value = new IfcSIUnit(IfcUnitEnum.VOLUMEUNIT, IfcSIUnitName.CUBIC_METRE) });
                    break;

                case ExportUnitType.Imperial:
                    // Inch has length exponent 1 and all other exponents 0. Its conversion factor
                    // states that 1 inch equals 25.4 mm, measured against the same millimetre SI
                    // unit used in the metric case.
                    var inchUnit = new IfcConversionBasedUnit()
                    {
                        Dimensions = new IfcDimensionalExponents()
                        {
                            LengthExponent = (INTEGER)1,
                            MassExponent = (INTEGER)0,
                            TimeExponent = (INTEGER)0,
                            ElectricCurrentExponent = (INTEGER)0,
                            ThermodynamicTemperatureExponent = (INTEGER)0,
                            AmountOfSubstanceExponent = (INTEGER)0,
                            LuminousIntensityExponent = (INTEGER)0
                        },
                        UnitType = IfcUnitEnum.LENGTHUNIT,
                        Name = "INCH",
                        ConversionFactor = new IfcMeasureWithUnit
                        {
                            ValueComponent = new IfcValue { Value = new IfcLengthMeasure { Value = 25.4 } },
                            UnitComponent = new IfcUnit { Value = new IfcSIUnit(IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.MILLI, IfcSIUnitName.METRE) }
                        }
                    };
                    unitAssignment.Units.Add(new IfcUnit { Value = inchUnit });

                    // Square inch is stated against square metres, not square millimetres: 0.0254
                    // m squared is 0.00064516 m², stored rounded as 6.452e-04.
                    var squareInchUnit = new IfcConversionBasedUnit()
                    {
                        Dimensions = new IfcDimensionalExponents()
                        {
                            LengthExponent = (INTEGER)2,
                            MassExponent = (INTEGER)0,
                            TimeExponent = (INTEGER)0,
                            ElectricCurrentExponent = (INTEGER)0,
                            ThermodynamicTemperatureExponent = (INTEGER)0,
                            AmountOfSubstanceExponent = (INTEGER)0,
                            LuminousIntensityExponent = (INTEGER)0
                        },
                        UnitType = IfcUnitEnum.AREAUNIT,
                        Name = "SQUARE INCH",
                        ConversionFactor = new IfcMeasureWithUnit
                        {
                            ValueComponent = new IfcValue { Value = new IfcAreaMeasure { Value = 6.452e-04 } },
                            UnitComponent = new IfcUnit { Value = new IfcSIUnit(IfcUnitEnum.AREAUNIT, IfcSIUnitName.SQUARE_METRE) }
                        }
                    };
                    unitAssignment.Units.Add(new IfcUnit { Value = squareInchUnit });

                    // Cubic inch is likewise stated in cubic metres: 0.0254³ is about 1.6387e-05
                    // m³, stored as 1.639e-05.
                    var cubicInchUnit = new IfcConversionBasedUnit()
                    {
                        Dimensions = new IfcDimensionalExponents()
                        {
                            LengthExponent = (INTEGER)3,
                            MassExponent = (INTEGER)0,
                            TimeExponent = (INTEGER)0,
                            ElectricCurrentExponent = (INTEGER)0,
                            ThermodynamicTemperatureExponent = (INTEGER)0,
                            AmountOfSubstanceExponent = (INTEGER)0,
                            LuminousIntensityExponent = (INTEGER)0
                        },
                        UnitType = IfcUnitEnum.VOLUMEUNIT,
                        Name = "CUBIC INCH",
                        ConversionFactor = new IfcMeasureWithUnit
                        {
                            ValueComponent = new IfcValue { Value = new IfcVolumeMeasure { Value = 1.639e-05 } },
                            UnitComponent = new IfcUnit { Value = new IfcSIUnit(IfcUnitEnum.VOLUMEUNIT, IfcSIUnitName.CUBIC_METRE) }
                        }
                    };
                    unitAssignment.Units.Add(new IfcUnit { Value = cubicInchUnit });
                    break;
            }

            // Added after the switch for every unit type: a plane-angle unit named DEGREE with all
            // dimension exponents 0 and a factor of 0.01745329 radians, which is π/180 rounded
            // (180 × 0.01745329 ≈ 3.14159).
            var degreeUnit = new IfcConversionBasedUnit()
            {
                Dimensions = new IfcDimensionalExponents()
                {
                    LengthExponent = (INTEGER)0,
                    MassExponent = (INTEGER)0,
                    TimeExponent = (INTEGER)0,
                    ElectricCurrentExponent = (INTEGER)0,
                    ThermodynamicTemperatureExponent = (INTEGER)0,
                    AmountOfSubstanceExponent = (INTEGER)0,
                    LuminousIntensityExponent = (INTEGER)0
                },
                UnitType = IfcUnitEnum.PLANEANGLEUNIT,
                Name = "DEGREE",
                ConversionFactor = new IfcMeasureWithUnit
                {
                    ValueComponent = new IfcValue { Value = new IfcPlaneAngleMeasure { Value = 0.01745329 } },
                    UnitComponent = new IfcUnit { Value = new IfcSIUnit(IfcUnitEnum.PLANEANGLEUNIT, IfcSIUnitName.RADIAN) }
                }
            };
            // The result holds four units for Metric or Imperial, and one unit for any other
            // value.
            unitAssignment.Units.Add(new IfcUnit { Value = degreeUnit });
            return unitAssignment;
        }
    }
}
