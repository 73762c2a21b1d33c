/*
 * Wraps one P21Base value that is either of the two field types below and writes it as P21 text: a
 * reference, an inline typed value, or $.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcAxis2Placement
    {
        [FieldOffset(0)]
        public P21Base Value;

        /// <summary>
        /// The typed fields share offset 0 with Value, so they overlap its storage.
        /// </summary>
        [FieldOffset(0)]
        public IfcAxis2Placement2D AIfcAxis2Placement2D;
        [FieldOffset(0)]
        public IfcAxis2Placement3D AIfcAxis2Placement3D;

        public void WriteToP21(StreamWriter writer)
        {
            if (Value != null)
            {
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    // Instances go out as references, e.g. EIN 42 writes #42.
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
