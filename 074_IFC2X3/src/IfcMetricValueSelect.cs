/*
 * Holds one metric value choice for P21 output. Each implicit conversion stores its argument in
 * Value, and WriteToP21 chooses the output form from that object's runtime type, writing "$" for a
 * default struct or a null argument.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcMetricValueSelect: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcMetricValueSelect
    {
        /// <summary>
        /// The typed fields alias this one reference, so setting any of them replaces the choice.
        /// Read only the field that matches the stored type, because nothing records which
        /// conversion was used.
        /// </summary>
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcCalendarDate AIfcCalendarDate;
        [FieldOffset(0)]
        public IfcLocalTime AIfcLocalTime;
        [FieldOffset(0)]
        public IfcDateAndTime AIfcDateAndTime;
        [FieldOffset(0)]
        public IfcMeasureWithUnit AIfcMeasureWithUnit;
        [FieldOffset(0)]
        public IfcTable AIfcTable;
        [FieldOffset(0)]
        public IfcText AIfcText;
        [FieldOffset(0)]
        public IfcTimeSeries AIfcTimeSeries;
        [FieldOffset(0)]
        public IfcCostValue AIfcCostValue;

        /// <summary>
        /// Storing through Value is the same as storing through the matching typed field, and the
        /// same holds for each conversion below.
        /// </summary>
        public static implicit operator IfcMetricValueSelect(IfcCalendarDate value)
        {
            return new IfcMetricValueSelect { Value = value };
        }

        public static implicit operator IfcMetricValueSelect(IfcLocalTime value)
        {
            return new IfcMetricValueSelect { Value = value };
        }

        public static implicit operator IfcMetricValueSelect(IfcDateAndTime value)
        {
            return new IfcMetricValueSelect { Value = value };
        }

        public static implicit operator IfcMetricValueSelect(IfcMeasureWithUnit value)
        {
            return new IfcMetricValueSelect { Value = value };
        }

        public static implicit operator IfcMetricValueSelect(IfcTable value)
        {
            return new IfcMetricValueSelect { Value = value };
        }

        public static implicit operator IfcMetricValueSelect(IfcText value)
        {
            return new IfcMetricValueSelect { Value = value };
        }

        public static implicit operator IfcMetricValueSelect(IfcTimeSeries value)
        {
            return new IfcMetricValueSelect { Value = value };
        }

        public static implicit operator IfcMetricValueSelect(IfcCostValue value)
        {
            return new IfcMetricValueSelect { Value = value };
        }

        public void WriteToP21(StreamWriter writer)
        {
            // The first else belongs to the type test and the last else to this null test. An
            // empty choice therefore writes "$" and no member is dereferenced.
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // A stored object that is not a P21Instance is wrapped in its upper-cased
                    // runtime class name, with its own WriteToP21 supplying the text inside the
                    // parentheses.
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
