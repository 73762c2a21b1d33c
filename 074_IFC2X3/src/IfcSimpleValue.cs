/*
 * Wraps one of seven simple values (integer, real, boolean, identifier, text, label, logical) in a
 * struct; the implicit conversions fill it and WriteToP21 writes whichever one was stored. Every
 * conversion sets only Value, and the typed fields overlay that same reference. A reader should
 * therefore test Value's runtime type before using AIfcReal or the other typed fields. A default
 * struct writes "$".
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcSimpleValue: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcSimpleValue
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcInteger AIfcInteger;
        [FieldOffset(0)]
        public IfcReal AIfcReal;
        [FieldOffset(0)]
        public IfcBoolean AIfcBoolean;
        [FieldOffset(0)]
        public IfcIdentifier AIfcIdentifier;
        [FieldOffset(0)]
        public IfcText AIfcText;
        [FieldOffset(0)]
        public IfcLabel AIfcLabel;
        [FieldOffset(0)]
        public IfcLogical AIfcLogical;

        /// <summary>
        /// A null IfcInteger passed here leaves Value null, so the select later writes "$" rather
        /// than a wrapped value.
        /// </summary>
        public static implicit operator IfcSimpleValue(IfcInteger value)
        {
            return new IfcSimpleValue { Value = value };
        }

        public static implicit operator IfcSimpleValue(IfcReal value)
        {
            return new IfcSimpleValue { Value = value };
        }

        public static implicit operator IfcSimpleValue(IfcBoolean value)
        {
            return new IfcSimpleValue { Value = value };
        }

        public static implicit operator IfcSimpleValue(IfcIdentifier value)
        {
            return new IfcSimpleValue { Value = value };
        }

        public static implicit operator IfcSimpleValue(IfcText value)
        {
            return new IfcSimpleValue { Value = value };
        }

        public static implicit operator IfcSimpleValue(IfcLabel value)
        {
            return new IfcSimpleValue { Value = value };
        }

        public static implicit operator IfcSimpleValue(IfcLogical value)
        {
            return new IfcSimpleValue { Value = value };
        }

        public void WriteToP21(StreamWriter writer)
        {
            // An IfcReal holding 2.5 that is not a P21Instance takes the else branch: it is
            // written as IFCREAL(, then its own output, then ).
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    // An entity with EIN 7 is written as #7, with no type name or parentheses.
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
