/*
 * Holds one measure value for writing to a P21 stream. Each implicit conversion stores its
 * argument in Value, and WriteToP21 later picks the output form from the runtime type of the
 * stored object. A default struct, or one converted from a null argument, keeps Value null and
 * writes as the empty choice. There is no tag field, so the stored object's own type is the only
 * record of which member was chosen.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcMeasureValue: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcMeasureValue
    {
        /// <summary>
        /// Every typed field below overlaps this reference. Assigning any of them replaces the
        /// choice, and reading one returns the same object as Value. Read only the field whose type
        /// matches what was stored, because nothing here checks it.
        /// </summary>
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcVolumeMeasure AIfcVolumeMeasure;
        [FieldOffset(0)]
        public IfcTimeMeasure AIfcTimeMeasure;
        [FieldOffset(0)]
        public IfcThermodynamicTemperatureMeasure AIfcThermodynamicTemperatureMeasure;
        [FieldOffset(0)]
        public IfcSolidAngleMeasure AIfcSolidAngleMeasure;
        [FieldOffset(0)]
        public IfcPositiveRatioMeasure AIfcPositiveRatioMeasure;
        [FieldOffset(0)]
        public IfcRatioMeasure AIfcRatioMeasure;
        [FieldOffset(0)]
        public IfcPositivePlaneAngleMeasure AIfcPositivePlaneAngleMeasure;
        [FieldOffset(0)]
        public IfcPlaneAngleMeasure AIfcPlaneAngleMeasure;
        [FieldOffset(0)]
        public IfcParameterValue AIfcParameterValue;
        [FieldOffset(0)]
        public IfcNumericMeasure AIfcNumericMeasure;
        [FieldOffset(0)]
        public IfcMassMeasure AIfcMassMeasure;
        [FieldOffset(0)]
        public IfcPositiveLengthMeasure AIfcPositiveLengthMeasure;
        [FieldOffset(0)]
        public IfcLengthMeasure AIfcLengthMeasure;
        [FieldOffset(0)]
        public IfcElectricCurrentMeasure AIfcElectricCurrentMeasure;
        [FieldOffset(0)]
        public IfcDescriptiveMeasure AIfcDescriptiveMeasure;
        [FieldOffset(0)]
        public IfcCountMeasure AIfcCountMeasure;
        [FieldOffset(0)]
        public IfcContextDependentMeasure AIfcContextDependentMeasure;
        [FieldOffset(0)]
        public IfcAreaMeasure AIfcAreaMeasure;
        [FieldOffset(0)]
        public IfcAmountOfSubstanceMeasure AIfcAmountOfSubstanceMeasure;
        [FieldOffset(0)]
        public IfcLuminousIntensityMeasure AIfcLuminousIntensityMeasure;
        [FieldOffset(0)]
        public IfcNormalisedRatioMeasure AIfcNormalisedRatioMeasure;

        /// <summary>
        /// Setting Value is all a conversion needs, since the typed fields share its slot. Each
        /// conversion below follows the same pattern, and a null argument gives an empty choice.
        /// </summary>
        public static implicit operator IfcMeasureValue(IfcVolumeMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcTimeMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcThermodynamicTemperatureMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcSolidAngleMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcPositiveRatioMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcRatioMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcPositivePlaneAngleMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcPlaneAngleMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcParameterValue value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcNumericMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcMassMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcPositiveLengthMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcLengthMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcElectricCurrentMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcDescriptiveMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcCountMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcContextDependentMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcAreaMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcAmountOfSubstanceMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public static implicit operator IfcMeasureValue(IfcLuminousIntensityMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        /// <summary>
        /// IfcNormalisedRatioMeasure derives from IfcRatioMeasure, so an argument typed as the
        /// derived class picks this more specific conversion. Both conversions fill the same slot.
        /// </summary>
        public static implicit operator IfcMeasureValue(IfcNormalisedRatioMeasure value)
        {
            return new IfcMeasureValue { Value = value };
        }

        public void WriteToP21(StreamWriter writer)
        {
            // The first else pairs with the type test and the last else with this null test. A
            // null choice therefore writes "$" without Value being dereferenced.
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    // The instance number follows the hash directly, so an entity whose EIN is 42
                    // writes #42.
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // The keyword is the runtime class name in upper case, not the field or
                    // conversion used. For example, an IfcNormalisedRatioMeasure stored through
                    // any path writes IFCNORMALISEDRATIOMEASURE( before its value.
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    // The stored value writes its own text between the parentheses, so its form
                    // depends on that type's WriteToP21.
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
