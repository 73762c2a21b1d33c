using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcBoolean: a boolean written as .T. or .F.
    /// </summary>
    public class IfcBoolean : BOOLEAN
    {
        public IfcBoolean()
        {
        }

        public IfcBoolean(bool value)
        {
            this.Value = value;
        }

        public static implicit operator IfcBoolean(bool value)
        {
            return new IfcBoolean(value);
        }
    }
}
