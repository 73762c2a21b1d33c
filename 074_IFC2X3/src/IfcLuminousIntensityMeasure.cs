using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcLuminousIntensityMeasure: a real written as its value.
    /// </summary>
    public class IfcLuminousIntensityMeasure : REAL
    {
        public IfcLuminousIntensityMeasure()
        {
        }

        public IfcLuminousIntensityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcLuminousIntensityMeasure(double value)
        {
            return new IfcLuminousIntensityMeasure(value);
        }
    }
}
