using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcAreaMeasure: a real written as its value.
    /// </summary>
    public class IfcAreaMeasure : REAL
    {
        public IfcAreaMeasure()
        {
        }

        public IfcAreaMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcAreaMeasure(double value)
        {
            return new IfcAreaMeasure(value);
        }
    }
}
