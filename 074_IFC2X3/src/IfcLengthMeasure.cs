using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLengthMeasure: a real written as its value.
    /// </summary>
    public class IfcLengthMeasure : REAL
    {
        public IfcLengthMeasure()
        {
        }

        public IfcLengthMeasure(double value)
        {
            this.Value = value;
        }

        /// <summary>A model value in the standard unit, converted through UnitsManager when one exists.</summary>
        public static implicit operator IfcLengthMeasure(double value)
        {
            return new IfcLengthMeasure(UnitsManager.Instance != null ? UnitsManager.Instance.ConvertFromStandardToIFCLengthMeasure(value) : value);
        }

        public static implicit operator double(IfcLengthMeasure obj)
        {
            return UnitsManager.Instance != null ? UnitsManager.Instance.ConvertFromIFCLengthMeasureToStandard(obj.Value) : obj.Value;
        }
    }
}
