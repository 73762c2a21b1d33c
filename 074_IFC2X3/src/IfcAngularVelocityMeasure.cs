using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcAngularVelocityMeasure: a real written as its value.
    /// </summary>
    public class IfcAngularVelocityMeasure : REAL
    {
        public IfcAngularVelocityMeasure()
        {
        }

        public IfcAngularVelocityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcAngularVelocityMeasure(double value)
        {
            return new IfcAngularVelocityMeasure(value);
        }
    }
}
