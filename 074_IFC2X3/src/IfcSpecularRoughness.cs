using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcSpecularRoughness: a real written as its value.
    /// </summary>
    public class IfcSpecularRoughness : REAL
    {
        public IfcSpecularRoughness()
        {
        }

        public IfcSpecularRoughness(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcSpecularRoughness(double value)
        {
            return new IfcSpecularRoughness(value);
        }
    }
}
