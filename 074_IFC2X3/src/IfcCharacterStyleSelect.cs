/*
 * Holds one P21Base value, seen through a single typed field, and writes it as P21 text as a
 * reference, an inline typed value, or $.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcCharacterStyleSelect
    {
        [FieldOffset(0)]
        public P21Base Value;

        /// <summary>
        /// This field starts at offset 0, overlapping Value.
        /// </summary>
        [FieldOffset(0)]
        public IfcTextStyleForDefinedFont AIfcTextStyleForDefinedFont;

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
                // Values that are not instances are wrapped in their upper-cased type name and
                // parentheses.
                writer.Write(Value.GetType().Name.ToUpper() + "(");
                Value.WriteToP21(writer);
                writer.Write(")");
                return;
            }
            writer.Write("$");
        }
    }
}
