using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcHourInDay: an integer written as its value.
    /// </summary>
    public class IfcHourInDay : INTEGER
    {
        public IfcHourInDay()
        {
        }

        public IfcHourInDay(int value)
        {
            this.Value = value;
        }

        public static implicit operator IfcHourInDay(int value)
        {
            return new IfcHourInDay(value);
        }
    }
}
