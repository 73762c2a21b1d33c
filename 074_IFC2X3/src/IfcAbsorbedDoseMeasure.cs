using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcAbsorbedDoseMeasure: a real written as its value.
    /// </summary>
    public class IfcAbsorbedDoseMeasure : REAL
    {
        public IfcAbsorbedDoseMeasure()
        {
        }

        public IfcAbsorbedDoseMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcAbsorbedDoseMeasure(double value)
        {
            return new IfcAbsorbedDoseMeasure(value);
        }
    }
}
