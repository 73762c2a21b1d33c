using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcTimeMeasure: a real written as its value.
    /// </summary>
    public class IfcTimeMeasure : REAL
    {
        public IfcTimeMeasure()
        {
        }

        public IfcTimeMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcTimeMeasure(double value)
        {
            return new IfcTimeMeasure(value);
        }
    }
}
