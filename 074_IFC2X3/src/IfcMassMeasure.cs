using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMassMeasure: a real written as its value.
    /// </summary>
    public class IfcMassMeasure : REAL
    {
        public IfcMassMeasure()
        {
        }

        public IfcMassMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMassMeasure(double value)
        {
            return new IfcMassMeasure(value);
        }
    }
}
