using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcFontWeight: a string written quoted.
    /// </summary>
    public class IfcFontWeight : STRING
    {
        public IfcFontWeight()
        {
        }

        public IfcFontWeight(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcFontWeight(string value)
        {
            return new IfcFontWeight(value);
        }
    }
}
