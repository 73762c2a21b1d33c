/*
 * Holds a single P21Base value, seen through two overlapping typed fields, and writes it to a
 * stream as P21 text.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcCsgSelect
    {
        [FieldOffset(0)]
        public P21Base Value;

        [FieldOffset(0)]
        public IfcBooleanResult AIfcBooleanResult;
        [FieldOffset(0)]
        public IfcCsgPrimitive3D AIfcCsgPrimitive3D;

        /// <summary>
        /// The checks run in order: null gives $, an instance gives #EIN, and anything else is
        /// written inline under its upper-cased type name.
        /// </summary>
        public void WriteToP21(StreamWriter writer)
        {
            if (Value != null)
            {
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    // EIN 3 writes #3.
                    writer.Write("#" + instance.EIN);
                    return;
                }
                writer.Write(Value.GetType().Name.ToUpper() + "(");
                Value.WriteToP21(writer);
                writer.Write(")");
                return;
            }
            writer.Write("$");
        }
    }
}
