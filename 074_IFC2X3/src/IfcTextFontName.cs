using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcTextFontName: a string written quoted.
    /// </summary>
    public class IfcTextFontName : STRING
    {
        public IfcTextFontName()
        {
        }

        public IfcTextFontName(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcTextFontName(string value)
        {
            return new IfcTextFontName(value);
        }
    }
}
