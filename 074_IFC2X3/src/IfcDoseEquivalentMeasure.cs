using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcDoseEquivalentMeasure: a real written as its value.
    /// </summary>
    public class IfcDoseEquivalentMeasure : REAL
    {
        public IfcDoseEquivalentMeasure()
        {
        }

        public IfcDoseEquivalentMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcDoseEquivalentMeasure(double value)
        {
            return new IfcDoseEquivalentMeasure(value);
        }
    }
}
