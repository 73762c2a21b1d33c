/*
 * Holds one of four operand kinds in a single reference so that a boolean operation can accept any
 * of them, and writes it into a P21 record. Each implicit conversion stores its argument through
 * Value. All fields overlap at offset zero, so every typed field reads back that same stored
 * reference. WriteToP21 picks its output form from the stored object's runtime type.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcBooleanOperand: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcBooleanOperand
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcSolidModel AIfcSolidModel;
        [FieldOffset(0)]
        public IfcHalfSpaceSolid AIfcHalfSpaceSolid;
        [FieldOffset(0)]
        public IfcBooleanResult AIfcBooleanResult;
        [FieldOffset(0)]
        public IfcCsgPrimitive3D AIfcCsgPrimitive3D;

        public static implicit operator IfcBooleanOperand(IfcSolidModel value)
        {
            // Assigning through Value also fills every overlapping typed field. A null argument
            // leaves the operand empty, and it is then written as "$".
            return new IfcBooleanOperand { Value = value };
        }

        public static implicit operator IfcBooleanOperand(IfcHalfSpaceSolid value)
        {
            return new IfcBooleanOperand { Value = value };
        }

        public static implicit operator IfcBooleanOperand(IfcBooleanResult value)
        {
            return new IfcBooleanOperand { Value = value };
        }

        public static implicit operator IfcBooleanOperand(IfcCsgPrimitive3D value)
        {
            return new IfcBooleanOperand { Value = value };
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
