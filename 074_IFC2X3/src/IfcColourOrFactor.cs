/*
 * Holds one P21Base value for two alternative types and writes it to a StreamWriter in P21 form.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcColourOrFactor
    {
        [FieldOffset(0)]
        public P21Base Value;

        [FieldOffset(0)]
        public IfcColourRgb AIfcColourRgb;
        /// <summary>
        /// Both typed fields sit at offset 0 with Value, so whichever is set is what WriteToP21
        /// sees.
        /// </summary>
        [FieldOffset(0)]
        public IfcNormalisedRatioMeasure AIfcNormalisedRatioMeasure;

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
                // A value of runtime type IfcNormalisedRatioMeasure that is not an instance would
                // write IFCNORMALISEDRATIOMEASURE(, then its own output, then ).
                writer.Write(Value.GetType().Name.ToUpper() + "(");
                Value.WriteToP21(writer);
                writer.Write(")");
                return;
            }
            writer.Write("$");
        }
    }
}
