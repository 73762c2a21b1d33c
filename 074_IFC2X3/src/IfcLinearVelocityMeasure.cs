using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLinearVelocityMeasure: a real written as its value.
    /// </summary>
    public class IfcLinearVelocityMeasure : REAL
    {
        public IfcLinearVelocityMeasure()
        {
        }

        public IfcLinearVelocityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcLinearVelocityMeasure(double value)
        {
            return new IfcLinearVelocityMeasure(value);
        }
    }
}
