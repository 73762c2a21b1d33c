using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcPlaneAngleMeasure: a real written as its value.
    /// </summary>
    public class IfcPlaneAngleMeasure : REAL
    {
        public IfcPlaneAngleMeasure()
        {
        }

        public IfcPlaneAngleMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcPlaneAngleMeasure(double value)
        {
            return new IfcPlaneAngleMeasure(value);
        }
    }
}
