/*
 * Wraps one P21Base value that may be of either of two types and writes it as P21 text.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcConditionCriterionSelect
    {
        [FieldOffset(0)]
        public P21Base Value;

        [FieldOffset(0)]
        public IfcLabel AIfcLabel;
        /// <summary>
        /// The typed fields overlay Value at offset 0.
        /// </summary>
        [FieldOffset(0)]
        public IfcMeasureWithUnit AIfcMeasureWithUnit;

        public void WriteToP21(StreamWriter writer)
        {
            if (Value != null)
            {
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    writer.Write("#" + instance.EIN);
                    return;
                }
                // Values that are not instances are written inline, e.g. a value of type IfcLabel
                // writes IFCLABEL(, then its own output, then ).
                writer.Write(Value.GetType().Name.ToUpper() + "(");
                Value.WriteToP21(writer);
                writer.Write(")");
                return;
            }
            // Null gives $.
            writer.Write("$");
        }
    }
}
