using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcTimeStamp: an integer written as its value.
    /// </summary>
    public class IfcTimeStamp : INTEGER
    {
        public IfcTimeStamp()
        {
        }

        public IfcTimeStamp(int value)
        {
            this.Value = value;
        }

        public static implicit operator IfcTimeStamp(int value)
        {
            return new IfcTimeStamp(value);
        }

        /// <summary>
        /// Seconds since 1970-01-01 (UTC), the time stamp form of the schema.
        /// </summary>
        public static IfcTimeStamp GetTimeStamp(System.DateTime time)
        {
            return new IfcTimeStamp((int)new System.DateTimeOffset(time.ToUniversalTime()).ToUnixTimeSeconds());
        }

        public static IfcTimeStamp GetTimeStamp()
        {
            return GetTimeStamp(System.DateTime.UtcNow);
        }
    }
}
