using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcFontVariant: a string written quoted.
    /// </summary>
    public class IfcFontVariant : STRING
    {
        public IfcFontVariant()
        {
        }

        public IfcFontVariant(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcFontVariant(string value)
        {
            return new IfcFontVariant(value);
        }
    }
}
