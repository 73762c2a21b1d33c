/*
 * Keeps a single P21Base value behind two overlapping typed fields and writes it out in P21 form.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcColour
    {
        [FieldOffset(0)]
        public P21Base Value;

        [FieldOffset(0)]
        public IfcColourSpecification AIfcColourSpecification;
        [FieldOffset(0)]
        public IfcPreDefinedColour AIfcPreDefinedColour;

        /// <summary>
        /// Output is #EIN for instances, TYPENAME(...) for other values and $ for null; e.g. EIN 7
        /// gives #7.
        /// </summary>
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
            // A null Value writes the bare $ token.
            writer.Write("$");
        }
    }
}
