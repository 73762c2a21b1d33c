/*
 * Wraps one of six measure values in a single struct so it can be stored and written as a STEP
 * select. Each implicit conversion fills the shared slot, and WriteToP21 later chooses the output
 * form from the runtime type of what it holds.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcSizeSelect: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcSizeSelect
    {
        /// <summary>
        /// All six typed fields overlay this one reference, so reading any of them returns whatever
        /// the last conversion stored, with no check of its type.
        /// </summary>
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcRatioMeasure AIfcRatioMeasure;
        [FieldOffset(0)]
        public IfcLengthMeasure AIfcLengthMeasure;
        [FieldOffset(0)]
        public IfcDescriptiveMeasure AIfcDescriptiveMeasure;
        [FieldOffset(0)]
        public IfcPositiveLengthMeasure AIfcPositiveLengthMeasure;
        [FieldOffset(0)]
        public IfcNormalisedRatioMeasure AIfcNormalisedRatioMeasure;
        [FieldOffset(0)]
        public IfcPositiveRatioMeasure AIfcPositiveRatioMeasure;

        /// <summary>
        /// A null argument leaves Value null, which WriteToP21 then writes as "$".
        /// </summary>
        public static implicit operator IfcSizeSelect(IfcRatioMeasure value)
        {
            return new IfcSizeSelect { Value = value };
        }

        public static implicit operator IfcSizeSelect(IfcLengthMeasure value)
        {
            return new IfcSizeSelect { Value = value };
        }

        public static implicit operator IfcSizeSelect(IfcDescriptiveMeasure value)
        {
            return new IfcSizeSelect { Value = value };
        }

        public static implicit operator IfcSizeSelect(IfcPositiveLengthMeasure value)
        {
            return new IfcSizeSelect { Value = value };
        }

        public static implicit operator IfcSizeSelect(IfcNormalisedRatioMeasure value)
        {
            return new IfcSizeSelect { Value = value };
        }

        public static implicit operator IfcSizeSelect(IfcPositiveRatioMeasure value)
        {
            return new IfcSizeSelect { Value = value };
        }

        public void WriteToP21(StreamWriter writer)
        {
            // A default-constructed struct also takes the "$" branch, since its Value starts null.
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // Example: an IfcLengthMeasure writes IFCLENGTHMEASURE(, then its own
                    // WriteToP21 output, then ). The tag comes from the runtime class name, so
                    // renaming a class changes what is written.
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
