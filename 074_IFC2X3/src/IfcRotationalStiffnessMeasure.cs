using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcRotationalStiffnessMeasure: a real written as its value.
    /// </summary>
    public class IfcRotationalStiffnessMeasure : REAL
    {
        public IfcRotationalStiffnessMeasure()
        {
        }

        public IfcRotationalStiffnessMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcRotationalStiffnessMeasure(double value)
        {
            return new IfcRotationalStiffnessMeasure(value);
        }
    }
}
