using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcParameterValue: a real written as its value.
    /// </summary>
    public class IfcParameterValue : REAL
    {
        public IfcParameterValue()
        {
        }

        public IfcParameterValue(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcParameterValue(double value)
        {
            return new IfcParameterValue(value);
        }
    }
}
