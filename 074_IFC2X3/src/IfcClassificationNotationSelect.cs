/*
 * Stores one P21Base value that two typed fields overlay, and writes it to P21 text by checking
 * for null first, then whether it is an instance.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcClassificationNotationSelect
    {
        [FieldOffset(0)]
        public P21Base Value;

        /// <summary>
        /// Setting either typed field writes the same offset-0 storage that Value reads.
        /// </summary>
        [FieldOffset(0)]
        public IfcClassificationNotation AIfcClassificationNotation;
        [FieldOffset(0)]
        public IfcClassificationReference AIfcClassificationReference;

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
                writer.Write(Value.GetType().Name.ToUpper() + "(");
                Value.WriteToP21(writer);
                writer.Write(")");
                return;
            }
            // Reached only when Value is null.
            writer.Write("$");
        }
    }
}
