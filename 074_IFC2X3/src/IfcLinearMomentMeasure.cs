using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLinearMomentMeasure: a real written as its value.
    /// </summary>
    public class IfcLinearMomentMeasure : REAL
    {
        public IfcLinearMomentMeasure()
        {
        }

        public IfcLinearMomentMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcLinearMomentMeasure(double value)
        {
            return new IfcLinearMomentMeasure(value);
        }
    }
}
