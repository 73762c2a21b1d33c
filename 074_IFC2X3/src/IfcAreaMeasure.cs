using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcAreaMeasure: a real written as its value.
    /// </summary>
    public class IfcAreaMeasure : REAL
    {
        public IfcAreaMeasure()
        {
        }

        public IfcAreaMeasure(double value)
        {
            this.Value = value;
        }

        /// <summary>A model value in the standard unit, converted through UnitsManager when one exists.</summary>
        public static implicit operator IfcAreaMeasure(double value)
        {
            return new IfcAreaMeasure(UnitsManager.Instance != null ? UnitsManager.Instance.ConvertFromStandardToIFCAreaMeasure(value) : value);
        }

        public static implicit operator double(IfcAreaMeasure obj)
        {
            return UnitsManager.Instance != null ? UnitsManager.Instance.ConvertFromIFCAreaMeasureToStandard(obj.Value) : obj.Value;
        }
    }
}
