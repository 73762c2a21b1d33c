/*
 * Holds one of three annotation occurrence kinds behind a single reference and writes it into the
 * exchange file. Each implicit operator stores its argument in Value. WriteToP21 then picks the
 * output form from the runtime type, so callers assign an occurrence and later call WriteToP21 on
 * the struct.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcDraughtingCalloutElement: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcDraughtingCalloutElement
    {
        [FieldOffset(0)]
        public P21Base Value;
        /// <summary>
        /// Reads back Value as this type with no check. Use it only when the stored object is of
        /// this kind.
        /// </summary>
        [FieldOffset(0)]
        public IfcAnnotationCurveOccurrence AIfcAnnotationCurveOccurrence;
        [FieldOffset(0)]
        public IfcAnnotationTextOccurrence AIfcAnnotationTextOccurrence;
        [FieldOffset(0)]
        public IfcAnnotationSymbolOccurrence AIfcAnnotationSymbolOccurrence;

        public static implicit operator IfcDraughtingCalloutElement(IfcAnnotationCurveOccurrence value)
        {
            return new IfcDraughtingCalloutElement { Value = value };
        }

        public static implicit operator IfcDraughtingCalloutElement(IfcAnnotationTextOccurrence value)
        {
            return new IfcDraughtingCalloutElement { Value = value };
        }

        public static implicit operator IfcDraughtingCalloutElement(IfcAnnotationSymbolOccurrence value)
        {
            return new IfcDraughtingCalloutElement { Value = value };
        }

        /// <summary>
        /// This is a plain method, not an override, since a struct has no P21Base to inherit it
        /// from. Callers must call it on the struct itself.
        /// </summary>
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
