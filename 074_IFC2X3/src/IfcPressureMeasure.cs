using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcPressureMeasure: a real written as its value.
    /// </summary>
    public class IfcPressureMeasure : REAL
    {
        public IfcPressureMeasure()
        {
        }

        public IfcPressureMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcPressureMeasure(double value)
        {
            return new IfcPressureMeasure(value);
        }
    }
}
