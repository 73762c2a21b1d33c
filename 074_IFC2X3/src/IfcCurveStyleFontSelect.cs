/*
 * Holds one P21Base value for two alternative types and writes it out as P21 text.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcCurveStyleFontSelect
    {
        [FieldOffset(0)]
        public P21Base Value;

        [FieldOffset(0)]
        public IfcCurveStyleFont AIfcCurveStyleFont;
        /// <summary>
        /// Shares offset 0 with Value and the other typed field;
        /// IfcCurveFontOrScaledCurveFontSelect overlays this whole struct in the same way.
        /// </summary>
        [FieldOffset(0)]
        public IfcPreDefinedCurveFont AIfcPreDefinedCurveFont;

        /// <summary>
        /// For example, an instance with EIN 12 writes #12, and a null Value writes $.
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
            writer.Write("$");
        }
    }
}
