using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLinearStiffnessMeasure: a real written as its value.
    /// </summary>
    public class IfcLinearStiffnessMeasure : REAL
    {
        public IfcLinearStiffnessMeasure()
        {
        }

        public IfcLinearStiffnessMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcLinearStiffnessMeasure(double value)
        {
            return new IfcLinearStiffnessMeasure(value);
        }
    }
}
