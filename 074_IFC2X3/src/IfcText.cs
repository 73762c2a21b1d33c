using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcText: a string written quoted.
    /// </summary>
    public class IfcText : STRING
    {
        public IfcText()
        {
        }

        public IfcText(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcText(string value)
        {
            return new IfcText(value);
        }
    }
}
