using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcFontStyle: a string written quoted.
    /// </summary>
    public class IfcFontStyle : STRING
    {
        public IfcFontStyle()
        {
        }

        public IfcFontStyle(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcFontStyle(string value)
        {
            return new IfcFontStyle(value);
        }
    }
}
