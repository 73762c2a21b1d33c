using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcInteger: an integer written as its value.
    /// </summary>
    public class IfcInteger : INTEGER
    {
        public IfcInteger()
        {
        }

        public IfcInteger(int value)
        {
            this.Value = value;
        }

        public static implicit operator IfcInteger(int value)
        {
            return new IfcInteger(value);
        }
    }
}
