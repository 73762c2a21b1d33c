/*
 * Holds one of five surface style choices in a single reference slot for STEP output. Each
 * implicit conversion stores its argument in Value. WriteToP21 then picks a "#" reference, a
 * type-name wrapper or "$", depending on the runtime type of what is stored.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcSurfaceStyleElementSelect: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcSurfaceStyleElementSelect
    {
        /// <summary>
        /// The five typed fields start at the same offset, so each is a view of this reference, and
        /// setting one replaces the others.
        /// </summary>
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcSurfaceStyleShading AIfcSurfaceStyleShading;
        [FieldOffset(0)]
        public IfcSurfaceStyleLighting AIfcSurfaceStyleLighting;
        [FieldOffset(0)]
        public IfcSurfaceStyleWithTextures AIfcSurfaceStyleWithTextures;
        [FieldOffset(0)]
        public IfcExternallyDefinedSurfaceStyle AIfcExternallyDefinedSurfaceStyle;
        [FieldOffset(0)]
        public IfcSurfaceStyleRefraction AIfcSurfaceStyleRefraction;

        /// <summary>
        /// Passing null produces a select whose Value is null, written as "$".
        /// </summary>
        public static implicit operator IfcSurfaceStyleElementSelect(IfcSurfaceStyleShading value)
        {
            return new IfcSurfaceStyleElementSelect { Value = value };
        }

        public static implicit operator IfcSurfaceStyleElementSelect(IfcSurfaceStyleLighting value)
        {
            return new IfcSurfaceStyleElementSelect { Value = value };
        }

        public static implicit operator IfcSurfaceStyleElementSelect(IfcSurfaceStyleWithTextures value)
        {
            return new IfcSurfaceStyleElementSelect { Value = value };
        }

        public static implicit operator IfcSurfaceStyleElementSelect(IfcExternallyDefinedSurfaceStyle value)
        {
            return new IfcSurfaceStyleElementSelect { Value = value };
        }

        public static implicit operator IfcSurfaceStyleElementSelect(IfcSurfaceStyleRefraction value)
        {
            return new IfcSurfaceStyleElementSelect { Value = value };
        }

        public void WriteToP21(StreamWriter writer)
        {
            // The null test must come first, because a null Value would otherwise fall into the
            // else branch and fail at Value.GetType().
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    // The output is "#" followed by EIN as text, for example "#42" when EIN holds
                    // 42.
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // An object not deriving from P21Instance is written as its upper-cased class
                    // name, an opening parenthesis, its own WriteToP21 output, then the closing
                    // parenthesis.
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
