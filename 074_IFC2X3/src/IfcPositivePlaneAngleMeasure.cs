using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcPositivePlaneAngleMeasure: a IfcPlaneAngleMeasure with the same value form.
    /// </summary>
    public class IfcPositivePlaneAngleMeasure : IfcPlaneAngleMeasure
    {
        public IfcPositivePlaneAngleMeasure()
        {
        }

        public IfcPositivePlaneAngleMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcPositivePlaneAngleMeasure(double value)
        {
            return new IfcPositivePlaneAngleMeasure(value);
        }
    }
}
