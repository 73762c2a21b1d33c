/*
 * Holds one of five material entity kinds in a single reference slot and writes the chosen one as
 * an attribute value. The implicit conversions set the shared slot, and WriteToP21 picks the
 * output form from the stored object's runtime type.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcMaterialSelect: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcMaterialSelect
    {
        /// <summary>
        /// All six fields overlay offset 0, so the conversions only need to set Value and each
        /// typed field reads the same reference.
        /// </summary>
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcMaterial AIfcMaterial;
        [FieldOffset(0)]
        public IfcMaterialList AIfcMaterialList;
        [FieldOffset(0)]
        public IfcMaterialLayerSetUsage AIfcMaterialLayerSetUsage;
        [FieldOffset(0)]
        public IfcMaterialLayerSet AIfcMaterialLayerSet;
        [FieldOffset(0)]
        public IfcMaterialLayer AIfcMaterialLayer;

        /// <summary>
        /// Each conversion stores its argument in Value, so a null argument gives a select that
        /// writes "$".
        /// </summary>
        public static implicit operator IfcMaterialSelect(IfcMaterial value)
        {
            return new IfcMaterialSelect { Value = value };
        }

        public static implicit operator IfcMaterialSelect(IfcMaterialList value)
        {
            return new IfcMaterialSelect { Value = value };
        }

        public static implicit operator IfcMaterialSelect(IfcMaterialLayerSetUsage value)
        {
            return new IfcMaterialSelect { Value = value };
        }

        public static implicit operator IfcMaterialSelect(IfcMaterialLayerSet value)
        {
            return new IfcMaterialSelect { Value = value };
        }

        public static implicit operator IfcMaterialSelect(IfcMaterialLayer value)
        {
            return new IfcMaterialSelect { Value = value };
        }

        public void WriteToP21(StreamWriter writer)
        {
            // A null Value, as in default(IfcMaterialSelect), yields "$". For an instance, only
            // its reference number is written here, not its attributes.
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // A non-instance value of class Xyz is written as XYZ( then its own output,
                    // then ).
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
