/*
 * Wraps one of five style objects in a struct; the implicit conversions fill it and WriteToP21
 * turns it into P21 text. Every conversion sets only Value, and the typed fields overlay that same
 * reference. Reading AIfcTextStyle or any other typed field therefore means something only when
 * Value actually holds that type. A default struct has Value null and writes "$".
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcPresentationStyleSelect: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcPresentationStyleSelect
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcCurveStyle AIfcCurveStyle;
        [FieldOffset(0)]
        public IfcSymbolStyle AIfcSymbolStyle;
        [FieldOffset(0)]
        public IfcFillAreaStyle AIfcFillAreaStyle;
        [FieldOffset(0)]
        public IfcTextStyle AIfcTextStyle;
        [FieldOffset(0)]
        public IfcSurfaceStyle AIfcSurfaceStyle;

        /// <summary>
        /// Sets only Value; because every field sits at offset 0, AIfcCurveStyle afterwards returns
        /// this same reference.
        /// </summary>
        public static implicit operator IfcPresentationStyleSelect(IfcCurveStyle value)
        {
            return new IfcPresentationStyleSelect { Value = value };
        }

        public static implicit operator IfcPresentationStyleSelect(IfcSymbolStyle value)
        {
            return new IfcPresentationStyleSelect { Value = value };
        }

        public static implicit operator IfcPresentationStyleSelect(IfcFillAreaStyle value)
        {
            return new IfcPresentationStyleSelect { Value = value };
        }

        public static implicit operator IfcPresentationStyleSelect(IfcTextStyle value)
        {
            return new IfcPresentationStyleSelect { Value = value };
        }

        public static implicit operator IfcPresentationStyleSelect(IfcSurfaceStyle value)
        {
            return new IfcPresentationStyleSelect { Value = value };
        }

        public void WriteToP21(StreamWriter writer)
        {
            // The first else pairs with the P21Instance test and the last with the null test, so
            // regrouping these ifs without braces changes which branch prints "$".
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // The name comes from the runtime type, upper-cased: a non-instance
                    // IfcTextStyle starts as "IFCTEXTSTYLE(", and its own writer fills the body.
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
