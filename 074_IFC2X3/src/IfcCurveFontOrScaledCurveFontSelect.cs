/*
 * Stores one P21Base value for two alternative types and writes it as P21 text.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcCurveFontOrScaledCurveFontSelect
    {
        [FieldOffset(0)]
        public P21Base Value;

        [FieldOffset(0)]
        public IfcCurveStyleFontAndScaling AIfcCurveStyleFontAndScaling;
        /// <summary>
        /// This field is itself a select struct overlaid at offset 0, and its own Value also starts
        /// at offset 0, so it reads the same reference as this struct's Value.
        /// </summary>
        [FieldOffset(0)]
        public IfcCurveStyleFontSelect AIfcCurveStyleFontSelect;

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
                // Values that are not instances are wrapped as TYPENAME(...).
                writer.Write(Value.GetType().Name.ToUpper() + "(");
                Value.WriteToP21(writer);
                writer.Write(")");
                return;
            }
            writer.Write("$");
        }
    }
}
