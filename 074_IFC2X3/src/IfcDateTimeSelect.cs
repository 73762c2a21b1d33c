namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcDateTimeSelect: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcDateTimeSelect
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcCalendarDate AIfcCalendarDate;
        [FieldOffset(0)]
        public IfcLocalTime AIfcLocalTime;
        [FieldOffset(0)]
        public IfcDateAndTime AIfcDateAndTime;

        public static implicit operator IfcDateTimeSelect(IfcCalendarDate value)
        {
            return new IfcDateTimeSelect { Value = value };
        }

        public static implicit operator IfcDateTimeSelect(IfcLocalTime value)
        {
            return new IfcDateTimeSelect { Value = value };
        }

        public static implicit operator IfcDateTimeSelect(IfcDateAndTime value)
        {
            return new IfcDateTimeSelect { Value = value };
        }

        public void WriteToP21(StreamWriter writer)
        {
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
