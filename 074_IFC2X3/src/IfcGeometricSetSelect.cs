namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcGeometricSetSelect: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcGeometricSetSelect
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcPoint AIfcPoint;
        [FieldOffset(0)]
        public IfcCurve AIfcCurve;
        [FieldOffset(0)]
        public IfcSurface AIfcSurface;

        public static implicit operator IfcGeometricSetSelect(IfcPoint value)
        {
            return new IfcGeometricSetSelect { Value = value };
        }

        public static implicit operator IfcGeometricSetSelect(IfcCurve value)
        {
            return new IfcGeometricSetSelect { Value = value };
        }

        public static implicit operator IfcGeometricSetSelect(IfcSurface value)
        {
            return new IfcGeometricSetSelect { Value = value };
        }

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
