using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMoistureDiffusivityMeasure: a real written as its value.
    /// </summary>
    public class IfcMoistureDiffusivityMeasure : REAL
    {
        public IfcMoistureDiffusivityMeasure()
        {
        }

        public IfcMoistureDiffusivityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMoistureDiffusivityMeasure(double value)
        {
            return new IfcMoistureDiffusivityMeasure(value);
        }
    }
}
