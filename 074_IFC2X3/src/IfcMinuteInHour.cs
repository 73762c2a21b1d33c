using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMinuteInHour: an integer written as its value.
    /// </summary>
    public class IfcMinuteInHour : INTEGER
    {
        public IfcMinuteInHour()
        {
        }

        public IfcMinuteInHour(int value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMinuteInHour(int value)
        {
            return new IfcMinuteInHour(value);
        }
    }
}
