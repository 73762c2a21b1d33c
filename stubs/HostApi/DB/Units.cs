// Stand-in for the CAD host's data-model API: Units, a document's display units by spec.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Units : APIObject
    {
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
        }

        public Units(UnitSystem unitSystem) => UnitSystem = unitSystem;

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
