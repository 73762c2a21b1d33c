using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcRatioMeasure: a real written as its value.
    /// </summary>
    public class IfcRatioMeasure : REAL
    {
        public IfcRatioMeasure()
        {
        }

        public IfcRatioMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcRatioMeasure(double value)
        {
            return new IfcRatioMeasure(value);
        }
    }
}
