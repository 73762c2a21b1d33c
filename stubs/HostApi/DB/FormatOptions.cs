// Stand-in for the CAD host's data-model API: FormatOptions, how values of a spec are shown.
namespace Autodesk.Revit.DB
{
    public class FormatOptions : APIObject
    {
        private ForgeTypeId m_unitTypeId;

        public FormatOptions(ForgeTypeId unitTypeId) => m_unitTypeId = unitTypeId;

        public FormatOptions(FormatOptions other)
        {
            m_unitTypeId = other.m_unitTypeId;
            Accuracy = other.Accuracy;
            UseDigitGrouping = other.UseDigitGrouping;
            SuppressTrailingZeros = other.SuppressTrailingZeros;
        }

        public ForgeTypeId GetUnitTypeId() => m_unitTypeId;

        public void SetUnitTypeId(ForgeTypeId unitTypeId) => m_unitTypeId = unitTypeId;

        public ForgeTypeId GetSymbolTypeId() => m_symbolTypeId ?? new ForgeTypeId();

        public void SetSymbolTypeId(ForgeTypeId symbolTypeId) => m_symbolTypeId = symbolTypeId;
        private ForgeTypeId m_symbolTypeId;

        /// <summary>The step values are rounded to when shown.</summary>
        public double Accuracy { get; set; } = 1.0 / 256;

        public bool UseDigitGrouping { get; set; }

        public bool SuppressTrailingZeros { get; set; }

        /// <summary>Decimal units can drop trailing zeros; the stand-in's units are all decimal.</summary>
        public bool CanSuppressTrailingZeros() => true;
    }
}
