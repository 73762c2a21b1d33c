// Stand-in for the CAD host's data-model API: Units, a document's display units by spec.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Units : APIObject
    {
        /// <summary>
        /// Only the specs keyed here or in the constructor have options, so GetFormatOptions throws
        /// for any other spec, measurable or not; Revit gives options for every measurable spec.
        /// </summary>
        private readonly Dictionary<ForgeTypeId, FormatOptions> m_formats = new Dictionary<ForgeTypeId, FormatOptions>
        {
            [SpecTypeId.Length] = new FormatOptions(UnitTypeId.Feet),
            [SpecTypeId.Stationing] = new FormatOptions(UnitTypeId.Feet),
            [SpecTypeId.ReinforcementSpacing] = new FormatOptions(UnitTypeId.Feet),
            [SpecTypeId.Area] = new FormatOptions(UnitTypeId.SquareFeet),
            [SpecTypeId.Volume] = new FormatOptions(UnitTypeId.CubicFeet)
        };

        public Units()
        {
            // the other specs the parts format, in imperial units
            foreach (var (spec, unit) in new[] { (SpecTypeId.Flow, "usGallonsPerMinute"), (SpecTypeId.AirFlow, "cubicFeetPerMinute"),
                (SpecTypeId.DuctSize, "inches"), (SpecTypeId.PipeSize, "inches"), (SpecTypeId.CableTraySize, "inches"), (SpecTypeId.ConduitSize, "inches"),
                (SpecTypeId.Displacement, "inches"), (SpecTypeId.HvacRoughness, "feet"), (SpecTypeId.PipingRoughness, "feet"),
                (SpecTypeId.HvacVelocity, "feetPerMinute"), (SpecTypeId.PipingVelocity, "feetPerSecond"),
                (SpecTypeId.HvacFriction, "inchesOfWater60DegreesFahrenheitPer100Feet"), (SpecTypeId.PipingFriction, "feetOfWaterPer100Feet"),
                (SpecTypeId.HvacDensity, "poundsMassPerCubicFoot"), (SpecTypeId.PipingDensity, "poundsMassPerCubicFoot"),
                (SpecTypeId.HvacViscosity, "poundsMassPerFootSecond"), (SpecTypeId.PipingViscosity, "poundsMassPerFootSecond"),
                (SpecTypeId.HvacTemperature, "fahrenheit"), (SpecTypeId.PipingTemperature, "fahrenheit"), (SpecTypeId.Number, "general"),
                (SpecTypeId.Angle, "degrees"), (SpecTypeId.Rotation, "degrees"), (SpecTypeId.Force, "kips"), (SpecTypeId.LinearForce, "kipsPerFoot"),
                (SpecTypeId.AreaForce, "kipsPerSquareFoot"), (SpecTypeId.Moment, "kipFeet"), (SpecTypeId.LinearMoment, "kipFeetPerFoot"),
                (SpecTypeId.Stress, "kipsPerSquareInch"), (SpecTypeId.ReinforcementArea, "squareInches"),
                (SpecTypeId.ReinforcementAreaPerUnitLength, "squareInchesPerFoot"), (SpecTypeId.Currency, "currency") })
                m_formats[spec] = new FormatOptions(new ForgeTypeId($"autodesk.unit.unit:{unit}-2.0.0"));
        }

        /// <summary>
        /// A metric system still gets the imperial formats set by this(), unlike Revit, whose
        /// constructor picks defaults for the given system.
        /// </summary>
        public Units(UnitSystem unitSystem) : this() => UnitSystem = unitSystem;

        public UnitSystem UnitSystem { get; } = UnitSystem.Imperial;

        public DecimalSymbol DecimalSymbol { get; set; } = DecimalSymbol.Dot;

        public DigitGroupingAmount DigitGroupingAmount { get; set; } = DigitGroupingAmount.Three;

        public DigitGroupingSymbol DigitGroupingSymbol { get; set; } = DigitGroupingSymbol.Comma;

        /// <summary>A copy of the spec's format options.</summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) =>
            m_formats.TryGetValue(specTypeId, out FormatOptions options) ? new FormatOptions(options)
                : throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The spec is not a measurable spec.", "specTypeId");
    }
}
