namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcAppliedValueSelect: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcAppliedValueSelect
    {
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcRatioMeasure AIfcRatioMeasure;
        [FieldOffset(0)]
        public IfcMeasureWithUnit AIfcMeasureWithUnit;
        [FieldOffset(0)]
        public IfcMonetaryMeasure AIfcMonetaryMeasure;

        public static implicit operator IfcAppliedValueSelect(IfcRatioMeasure value)
        {
            return new IfcAppliedValueSelect { Value = value };
        }

        public static implicit operator IfcAppliedValueSelect(IfcMeasureWithUnit value)
        {
            return new IfcAppliedValueSelect { Value = value };
        }

        public static implicit operator IfcAppliedValueSelect(IfcMonetaryMeasure value)
        {
            return new IfcAppliedValueSelect { Value = value };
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
