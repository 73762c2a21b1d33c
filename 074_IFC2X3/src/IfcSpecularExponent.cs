using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcSpecularExponent: a real written as its value.
    /// </summary>
    public class IfcSpecularExponent : REAL
    {
        public IfcSpecularExponent()
        {
        }

        public IfcSpecularExponent(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcSpecularExponent(double value)
        {
            return new IfcSpecularExponent(value);
        }
    }
}
