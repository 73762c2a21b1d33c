using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcAccelerationMeasure: a real written as its value.
    /// </summary>
    public class IfcAccelerationMeasure : REAL
    {
        public IfcAccelerationMeasure()
        {
        }

        public IfcAccelerationMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcAccelerationMeasure(double value)
        {
            return new IfcAccelerationMeasure(value);
        }
    }
}
