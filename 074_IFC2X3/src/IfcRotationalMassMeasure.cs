using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcRotationalMassMeasure: a real written as its value.
    /// </summary>
    public class IfcRotationalMassMeasure : REAL
    {
        public IfcRotationalMassMeasure()
        {
        }

        public IfcRotationalMassMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcRotationalMassMeasure(double value)
        {
            return new IfcRotationalMassMeasure(value);
        }
    }
}
