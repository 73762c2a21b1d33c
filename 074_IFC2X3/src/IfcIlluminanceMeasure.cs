using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcIlluminanceMeasure: a real written as its value.
    /// </summary>
    public class IfcIlluminanceMeasure : REAL
    {
        public IfcIlluminanceMeasure()
        {
        }

        public IfcIlluminanceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcIlluminanceMeasure(double value)
        {
            return new IfcIlluminanceMeasure(value);
        }
    }
}
