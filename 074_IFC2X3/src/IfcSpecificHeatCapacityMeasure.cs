using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcSpecificHeatCapacityMeasure: a real written as its value.
    /// </summary>
    public class IfcSpecificHeatCapacityMeasure : REAL
    {
        public IfcSpecificHeatCapacityMeasure()
        {
        }

        public IfcSpecificHeatCapacityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcSpecificHeatCapacityMeasure(double value)
        {
            return new IfcSpecificHeatCapacityMeasure(value);
        }
    }
}
