/*
 * Each struct holds one STEP Part 21 value that may be any of several IFC2X3 types, and writes
 * that value out as Part 21 text. All fields of a struct sit at offset zero, so the general
 * P21Base field Value and the typed fields are views of one reference; setting any one of them
 * sets the others. WriteToP21 reads only Value and writes one of three forms. An instance is
 * written as "#" with its entity number. Any other P21Base is written as its uppercased runtime
 * type name wrapping the value's own output. When nothing is set, it writes "$". A default struct
 * has a null reference and so writes "$".
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Explicit layout is what lets the typed fields overlap Value; without it each field would get
    /// its own slot, and WriteToP21 would not see values set through the typed fields.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcDocumentSelect
    {
        /// <summary>
        /// Value is the only field the writer reads; the typed fields below alias it.
        /// </summary>
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcDocumentInformation AIfcDocumentInformation;
        [FieldOffset(0)]
        public IfcDocumentReference AIfcDocumentReference;

        public void WriteToP21(StreamWriter writer)
        {
            // The first else belongs to the inner type test and the second to this null test, so a
            // null reference goes straight to "$".
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    // An instance is written as a reference rather than inline: an instance with
                    // EIN 42 gives "#42".
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // A non-instance value is written with its type, e.g. a type named
                    // IfcPositiveLengthMeasure gives "IFCPOSITIVELENGTHMEASURE(", then the value's
                    // own output, then ")".
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    // The value writes its own content between the surrounding parentheses.
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }

    }
}
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Only one typed field overlays Value here; the writer is the same as in the other structs.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcFillAreaStyleTileShapeSelect
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcFillAreaStyleTileSymbolWithStyle AIfcFillAreaStyleTileSymbolWithStyle;

        public void WriteToP21(StreamWriter writer)
        {
            // Same three-way output as IfcDocumentSelect: "#" plus EIN, an uppercased type name in
            // parentheses, or "$".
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
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Explicit)]
    public struct IfcHatchLineDistanceSelect
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcOneDirectionRepeatFactor AIfcOneDirectionRepeatFactor;
        /// <summary>
        /// Whichever typed field was assigned last decides Value, since both share offset zero.
        /// </summary>
        [FieldOffset(0)]
        public IfcPositiveLengthMeasure AIfcPositiveLengthMeasure;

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
                    // The type name is taken from the object at run time, not from the field that
                    // was used to set it.
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }

    }
}
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Explicit)]
    public struct IfcLayeredItem
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcRepresentation AIfcRepresentation;
        /// <summary>
        /// Assigning this field after AIfcRepresentation replaces that reference, as both overlay
        /// the same slot.
        /// </summary>
        [FieldOffset(0)]
        public IfcRepresentationItem AIfcRepresentationItem;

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
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Explicit)]
    public struct IfcLibrarySelect
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcLibraryInformation AIfcLibraryInformation;
        [FieldOffset(0)]
        public IfcLibraryReference AIfcLibraryReference;

        /// <summary>
        /// Writes only the reference, the typed value or "$", with no separator before or after it.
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
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Explicit)]
    public struct IfcLightDistributionDataSourceSelect
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcExternalReference AIfcExternalReference;
        [FieldOffset(0)]
        public IfcLightIntensityDistribution AIfcLightIntensityDistribution;

        /// <summary>
        /// The output depends only on the runtime type of Value, not on which typed field was used
        /// to set it.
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
                    // For a value whose type is named IfcExternalReference and is not a
                    // P21Instance, this writes "IFCEXTERNALREFERENCE(".
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }

    }
}
