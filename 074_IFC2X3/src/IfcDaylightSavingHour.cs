using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcDaylightSavingHour: an integer written as its value.
    /// </summary>
    public class IfcDaylightSavingHour : INTEGER
    {
        public IfcDaylightSavingHour()
        {
        }

        public IfcDaylightSavingHour(int value)
        {
            this.Value = value;
        }

        public static implicit operator IfcDaylightSavingHour(int value)
        {
            return new IfcDaylightSavingHour(value);
        }
    }
}
