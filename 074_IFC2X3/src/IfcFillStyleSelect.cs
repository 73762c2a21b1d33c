/*
 * Stores one of several IFC value types in a single reference slot so it can be kept as a
 * fill-style choice and written to P21 output. Each implicit conversion stores its argument
 * through Value, so every typed field reads back that same reference. WriteToP21 then picks the
 * output form from the runtime type of Value, not from which field was assigned.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcFillStyleSelect: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcFillStyleSelect
    {
        /// <summary>
        /// All fields sit at offset zero, so assigning any one of them replaces whatever the others
        /// held.
        /// </summary>
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcFillAreaStyleHatching AIfcFillAreaStyleHatching;
        [FieldOffset(0)]
        public IfcFillAreaStyleTiles AIfcFillAreaStyleTiles;
        [FieldOffset(0)]
        public IfcColourSpecification AIfcColourSpecification;
        [FieldOffset(0)]
        public IfcPreDefinedColour AIfcPreDefinedColour;
        [FieldOffset(0)]
        public IfcExternallyDefinedHatchStyle AIfcExternallyDefinedHatchStyle;

        public static implicit operator IfcFillStyleSelect(IfcFillAreaStyleHatching value)
        {
            return new IfcFillStyleSelect { Value = value };
        }

        public static implicit operator IfcFillStyleSelect(IfcFillAreaStyleTiles value)
        {
            return new IfcFillStyleSelect { Value = value };
        }

        public static implicit operator IfcFillStyleSelect(IfcColourSpecification value)
        {
            return new IfcFillStyleSelect { Value = value };
        }

        public static implicit operator IfcFillStyleSelect(IfcPreDefinedColour value)
        {
            return new IfcFillStyleSelect { Value = value };
        }

        public static implicit operator IfcFillStyleSelect(IfcExternallyDefinedHatchStyle value)
        {
            return new IfcFillStyleSelect { Value = value };
        }

        public void WriteToP21(StreamWriter writer)
        {
            // A default struct has Value null and is therefore written as $.
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // The wrapper uses the uppercased runtime class name, so a non-entity value
                    // whose class is Abc is written as ABC( followed by its own output and ).
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
