using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMonthInYearNumber: an integer written as its value.
    /// </summary>
    public class IfcMonthInYearNumber : INTEGER
    {
        public IfcMonthInYearNumber()
        {
        }

        public IfcMonthInYearNumber(int value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMonthInYearNumber(int value)
        {
            return new IfcMonthInYearNumber(value);
        }
    }
}
