using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcSecondInMinute: a real written as its value.
    /// </summary>
    public class IfcSecondInMinute : REAL
    {
        public IfcSecondInMinute()
        {
        }

        public IfcSecondInMinute(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcSecondInMinute(double value)
        {
            return new IfcSecondInMinute(value);
        }
    }
}
