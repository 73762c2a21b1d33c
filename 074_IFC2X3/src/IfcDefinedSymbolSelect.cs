/*
 * Wraps a single P21Base value with two overlapping typed views and writes it as P21 text.
 */
using EbInstanceModel;
using System.IO;
using System.Runtime.InteropServices;

namespace IFC2X3
{
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcDefinedSymbolSelect
    {
        [FieldOffset(0)]
        public P21Base Value;

        [FieldOffset(0)]
        public IfcExternallyDefinedSymbol AIfcExternallyDefinedSymbol;
        [FieldOffset(0)]
        public IfcPreDefinedSymbol AIfcPreDefinedSymbol;

        public void WriteToP21(StreamWriter writer)
        {
            // Null is tested first, so the type checks below never see null.
            if (Value != null)
            {
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    writer.Write("#" + instance.EIN);
                    return;
                }
                // Other values are written inline: the upper-cased type name, an opening
                // parenthesis, the value's own output, then a closing parenthesis.
                writer.Write(Value.GetType().Name.ToUpper() + "(");
                Value.WriteToP21(writer);
                writer.Write(")");
                return;
            }
            writer.Write("$");
        }
    }
}
