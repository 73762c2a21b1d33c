using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcDayInMonthNumber: an integer written as its value.
    /// </summary>
    public class IfcDayInMonthNumber : INTEGER
    {
        public IfcDayInMonthNumber()
        {
        }

        public IfcDayInMonthNumber(int value)
        {
            this.Value = value;
        }

        public static implicit operator IfcDayInMonthNumber(int value)
        {
            return new IfcDayInMonthNumber(value);
        }
    }
}
