using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcBoxAlignment: a IfcLabel with the same value form.
    /// </summary>
    public class IfcBoxAlignment : IfcLabel
    {
        public IfcBoxAlignment()
        {
        }

        public IfcBoxAlignment(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcBoxAlignment(string value)
        {
            return new IfcBoxAlignment(value);
        }
    }
}
