using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcReal: a real written as its value.
    /// </summary>
    public class IfcReal : REAL
    {
        public IfcReal()
        {
        }

        public IfcReal(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcReal(double value)
        {
            return new IfcReal(value);
        }
    }
}
