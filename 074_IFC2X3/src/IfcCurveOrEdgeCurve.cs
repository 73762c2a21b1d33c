/*
 * Holds one P21Base value overlaid by two typed fields and writes it as a P21 reference, an inline
 * value or $.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcCurveOrEdgeCurve
    {
        [FieldOffset(0)]
        public P21Base Value;

        [FieldOffset(0)]
        public IfcBoundedCurve AIfcBoundedCurve;
        [FieldOffset(0)]
        public IfcEdgeCurve AIfcEdgeCurve;

        public void WriteToP21(StreamWriter writer)
        {
            if (Value != null)
            {
                if (Value is P21Instance)
                {
                    // The as-cast cannot yield null here because the is-check above passed.
                    P21Instance instance = Value as P21Instance;
                    writer.Write("#" + instance.EIN);
                    return;
                }
                // The upper-cased runtime type name opens the inline form, e.g. IFCBOUNDEDCURVE(
                // for a value of type IfcBoundedCurve.
                writer.Write(Value.GetType().Name.ToUpper() + "(");
                Value.WriteToP21(writer);
                writer.Write(")");
                return;
            }
            writer.Write("$");
        }
    }
}
