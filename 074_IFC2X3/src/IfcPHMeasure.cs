using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcPHMeasure: a real written as its value.
    /// </summary>
    public class IfcPHMeasure : REAL
    {
        public IfcPHMeasure()
        {
        }

        public IfcPHMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcPHMeasure(double value)
        {
            return new IfcPHMeasure(value);
        }
    }
}
