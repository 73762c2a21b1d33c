/*
 * Holds one measure value out of a fixed list of measure types and writes it in the P21 exchange
 * format. A caller assigns a measure object, and one of the implicit operators stores it in Value.
 * The typed fields then read that same stored reference, each under its own type. WriteToP21 looks
 * only at Value and its runtime type, so the struct keeps no separate tag recording which member
 * was chosen. A default struct, or one built from a null measure, counts as the empty choice.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcDerivedMeasureValue: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcDerivedMeasureValue
    {
        /// <summary>
        /// WriteToP21 reads only this member, and null here means no choice was made. Any P21Base
        /// can be stored directly in it, not just the listed measures. The writer handles whatever
        /// is stored by its runtime type.
        /// </summary>
        [FieldOffset(0)]
        public P21Base Value;
        /// <summary>
        /// Reading a typed field returns the stored object under that field's type with no runtime
        /// check. Read only the field that matches what was stored. To find out which one that is,
        /// use an is test on Value or look at Value.GetType().
        /// </summary>
        [FieldOffset(0)]
        public IfcCurvatureMeasure AIfcCurvatureMeasure;
        /// <summary>
        /// Assigning to any typed field also replaces Value, because all fields sit at the same
        /// offset. The previous choice is overwritten and lost.
        /// </summary>
        [FieldOffset(0)]
        public IfcDynamicViscosityMeasure AIfcDynamicViscosityMeasure;
        [FieldOffset(0)]
        public IfcElectricVoltageMeasure AIfcElectricVoltageMeasure;
        [FieldOffset(0)]
        public IfcForceMeasure AIfcForceMeasure;
        [FieldOffset(0)]
        public IfcFrequencyMeasure AIfcFrequencyMeasure;
        [FieldOffset(0)]
        public IfcHeatingValueMeasure AIfcHeatingValueMeasure;
        [FieldOffset(0)]
        public IfcIonConcentrationMeasure AIfcIonConcentrationMeasure;
        [FieldOffset(0)]
        public IfcIsothermalMoistureCapacityMeasure AIfcIsothermalMoistureCapacityMeasure;
        [FieldOffset(0)]
        public IfcLinearForceMeasure AIfcLinearForceMeasure;
        [FieldOffset(0)]
        public IfcLinearMomentMeasure AIfcLinearMomentMeasure;
        [FieldOffset(0)]
        public IfcLinearStiffnessMeasure AIfcLinearStiffnessMeasure;
        [FieldOffset(0)]
        public IfcLinearVelocityMeasure AIfcLinearVelocityMeasure;
        [FieldOffset(0)]
        public IfcLuminousFluxMeasure AIfcLuminousFluxMeasure;
        [FieldOffset(0)]
        public IfcLuminousIntensityDistributionMeasure AIfcLuminousIntensityDistributionMeasure;
        [FieldOffset(0)]
        public IfcMassDensityMeasure AIfcMassDensityMeasure;
        [FieldOffset(0)]
        public IfcMassPerLengthMeasure AIfcMassPerLengthMeasure;
        [FieldOffset(0)]
        public IfcModulusOfElasticityMeasure AIfcModulusOfElasticityMeasure;
        [FieldOffset(0)]
        public IfcModulusOfLinearSubgradeReactionMeasure AIfcModulusOfLinearSubgradeReactionMeasure;
        [FieldOffset(0)]
        public IfcModulusOfRotationalSubgradeReactionMeasure AIfcModulusOfRotationalSubgradeReactionMeasure;
        [FieldOffset(0)]
        public IfcModulusOfSubgradeReactionMeasure AIfcModulusOfSubgradeReactionMeasure;
        [FieldOffset(0)]
        public IfcMoistureDiffusivityMeasure AIfcMoistureDiffusivityMeasure;
        [FieldOffset(0)]
        public IfcMolecularWeightMeasure AIfcMolecularWeightMeasure;
        [FieldOffset(0)]
        public IfcMomentOfInertiaMeasure AIfcMomentOfInertiaMeasure;
        [FieldOffset(0)]
        public IfcPHMeasure AIfcPHMeasure;
        [FieldOffset(0)]
        public IfcPlanarForceMeasure AIfcPlanarForceMeasure;
        [FieldOffset(0)]
        public IfcPowerMeasure AIfcPowerMeasure;
        [FieldOffset(0)]
        public IfcPressureMeasure AIfcPressureMeasure;
        [FieldOffset(0)]
        public IfcRotationalStiffnessMeasure AIfcRotationalStiffnessMeasure;
        [FieldOffset(0)]
        public IfcSectionModulusMeasure AIfcSectionModulusMeasure;
        [FieldOffset(0)]
        public IfcSpecificHeatCapacityMeasure AIfcSpecificHeatCapacityMeasure;
        [FieldOffset(0)]
        public IfcThermalConductivityMeasure AIfcThermalConductivityMeasure;
        [FieldOffset(0)]
        public IfcThermalExpansionCoefficientMeasure AIfcThermalExpansionCoefficientMeasure;
        [FieldOffset(0)]
        public IfcTorqueMeasure AIfcTorqueMeasure;
        [FieldOffset(0)]
        public IfcCompoundPlaneAngleMeasure AIfcCompoundPlaneAngleMeasure;
        [FieldOffset(0)]
        public IfcMonetaryMeasure AIfcMonetaryMeasure;
        [FieldOffset(0)]
        public IfcAbsorbedDoseMeasure AIfcAbsorbedDoseMeasure;
        [FieldOffset(0)]
        public IfcAccelerationMeasure AIfcAccelerationMeasure;
        [FieldOffset(0)]
        public IfcAngularVelocityMeasure AIfcAngularVelocityMeasure;
        [FieldOffset(0)]
        public IfcDoseEquivalentMeasure AIfcDoseEquivalentMeasure;
        [FieldOffset(0)]
        public IfcElectricCapacitanceMeasure AIfcElectricCapacitanceMeasure;
        [FieldOffset(0)]
        public IfcElectricChargeMeasure AIfcElectricChargeMeasure;
        [FieldOffset(0)]
        public IfcElectricConductanceMeasure AIfcElectricConductanceMeasure;
        [FieldOffset(0)]
        public IfcElectricResistanceMeasure AIfcElectricResistanceMeasure;
        [FieldOffset(0)]
        public IfcEnergyMeasure AIfcEnergyMeasure;
        [FieldOffset(0)]
        public IfcHeatFluxDensityMeasure AIfcHeatFluxDensityMeasure;
        [FieldOffset(0)]
        public IfcIlluminanceMeasure AIfcIlluminanceMeasure;
        [FieldOffset(0)]
        public IfcInductanceMeasure AIfcInductanceMeasure;
        [FieldOffset(0)]
        public IfcIntegerCountRateMeasure AIfcIntegerCountRateMeasure;
        [FieldOffset(0)]
        public IfcKinematicViscosityMeasure AIfcKinematicViscosityMeasure;
        [FieldOffset(0)]
        public IfcMagneticFluxMeasure AIfcMagneticFluxMeasure;
        [FieldOffset(0)]
        public IfcMagneticFluxDensityMeasure AIfcMagneticFluxDensityMeasure;
        [FieldOffset(0)]
        public IfcMassFlowRateMeasure AIfcMassFlowRateMeasure;
        [FieldOffset(0)]
        public IfcRadioActivityMeasure AIfcRadioActivityMeasure;
        [FieldOffset(0)]
        public IfcSoundPowerMeasure AIfcSoundPowerMeasure;
        [FieldOffset(0)]
        public IfcSoundPressureMeasure AIfcSoundPressureMeasure;
        [FieldOffset(0)]
        public IfcThermalAdmittanceMeasure AIfcThermalAdmittanceMeasure;
        [FieldOffset(0)]
        public IfcThermalResistanceMeasure AIfcThermalResistanceMeasure;
        [FieldOffset(0)]
        public IfcThermalTransmittanceMeasure AIfcThermalTransmittanceMeasure;
        [FieldOffset(0)]
        public IfcVaporPermeabilityMeasure AIfcVaporPermeabilityMeasure;
        [FieldOffset(0)]
        public IfcVolumetricFlowRateMeasure AIfcVolumetricFlowRateMeasure;
        [FieldOffset(0)]
        public IfcWarpingConstantMeasure AIfcWarpingConstantMeasure;
        [FieldOffset(0)]
        public IfcWarpingMomentMeasure AIfcWarpingMomentMeasure;
        [FieldOffset(0)]
        public IfcTemperatureGradientMeasure AIfcTemperatureGradientMeasure;
        [FieldOffset(0)]
        public IfcRotationalFrequencyMeasure AIfcRotationalFrequencyMeasure;
        [FieldOffset(0)]
        public IfcRotationalMassMeasure AIfcRotationalMassMeasure;
        [FieldOffset(0)]
        public IfcSectionalAreaIntegralMeasure AIfcSectionalAreaIntegralMeasure;
        /// <summary>
        /// A new member of this select needs a field here at offset 0 and a matching operator
        /// below. WriteToP21 needs no change, because it works from the runtime type alone.
        /// </summary>
        [FieldOffset(0)]
        public IfcShearModulusMeasure AIfcShearModulusMeasure;

        /// <summary>
        /// Builds a fresh struct with only Value set. Since every typed field overlaps Value,
        /// AIfcCurvatureMeasure now returns this same object. A null argument gives a struct whose
        /// Value is null, which WriteToP21 writes as the empty choice.
        /// </summary>
        public static implicit operator IfcDerivedMeasureValue(IfcCurvatureMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        /// <summary>
        /// C# applies at most one user-defined conversion implicitly, so a raw number cannot become
        /// this select in one step. The measure object must be created first (through its
        /// constructor or its own conversion) and then converted here.
        /// </summary>
        public static implicit operator IfcDerivedMeasureValue(IfcDynamicViscosityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcElectricVoltageMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        /// <summary>
        /// The struct holds a reference to the measure, not a copy of it. Copying the struct copies
        /// only that reference, so later changes to the measure object show up in every copy and in
        /// the written output.
        /// </summary>
        public static implicit operator IfcDerivedMeasureValue(IfcForceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcFrequencyMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcHeatingValueMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcIonConcentrationMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcIsothermalMoistureCapacityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcLinearForceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcLinearMomentMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcLinearStiffnessMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcLinearVelocityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcLuminousFluxMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcLuminousIntensityDistributionMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcMassDensityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcMassPerLengthMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcModulusOfElasticityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcModulusOfLinearSubgradeReactionMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcModulusOfRotationalSubgradeReactionMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcModulusOfSubgradeReactionMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcMoistureDiffusivityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcMolecularWeightMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcMomentOfInertiaMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcPHMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcPlanarForceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcPowerMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcPressureMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcRotationalStiffnessMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcSectionModulusMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcSpecificHeatCapacityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcThermalConductivityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcThermalExpansionCoefficientMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcTorqueMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcCompoundPlaneAngleMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcMonetaryMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcAbsorbedDoseMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcAccelerationMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcAngularVelocityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        /// <summary>
        /// Example: IfcDerivedMeasureValue v = new IfcDoseEquivalentMeasure(0.5) lands here.
        /// Writing v emits IFCDOSEEQUIVALENTMEASURE(, then the REAL's own text for 0.5, then a
        /// closing bracket. Writing (IfcDoseEquivalentMeasure)0.5 first also works, because that
        /// cast uses the class's conversion from double.
        /// </summary>
        public static implicit operator IfcDerivedMeasureValue(IfcDoseEquivalentMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcElectricCapacitanceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcElectricChargeMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcElectricConductanceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcElectricResistanceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcEnergyMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcHeatFluxDensityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcIlluminanceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcInductanceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcIntegerCountRateMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcKinematicViscosityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcMagneticFluxMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcMagneticFluxDensityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcMassFlowRateMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcRadioActivityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcSoundPowerMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcSoundPressureMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcThermalAdmittanceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcThermalResistanceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcThermalTransmittanceMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcVaporPermeabilityMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcVolumetricFlowRateMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcWarpingConstantMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcWarpingMomentMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcTemperatureGradientMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcRotationalFrequencyMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcRotationalMassMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        public static implicit operator IfcDerivedMeasureValue(IfcSectionalAreaIntegralMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        /// <summary>
        /// The static type of the argument picks which operator runs, but every operator stores
        /// into the same slot. The output therefore depends on the object's runtime type, not on
        /// which operator was used.
        /// </summary>
        public static implicit operator IfcDerivedMeasureValue(IfcShearModulusMeasure value)
        {
            return new IfcDerivedMeasureValue { Value = value };
        }

        /// <summary>
        /// Emits a single attribute value with no comma before or after it, so separators must come
        /// from the caller. There are three outcomes: a reference to an instance, a value wrapped
        /// in its type name, or the unset marker.
        /// </summary>
        public void WriteToP21(StreamWriter writer)
        {
            // The last else pairs with this null test, and the inner else pairs with the is test.
            // A null Value therefore never reaches the type checks or the member calls below.
            if (Value != null)
                if (Value is P21Instance)
                {
                    // This cannot be null here, because the is test just above has already
                    // succeeded.
                    P21Instance instance = Value as P21Instance;
                    // An instance is referenced rather than having its attributes written inline.
                    // For example, one whose EIN prints as 42 is emitted as #42.
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // Uses the runtime class name, so a subclass would be written under its own
                    // name. For example, an IfcForceMeasure becomes IFCFORCEMEASURE(.
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    // The stored value writes its own text between the brackets; for a REAL-based
                    // measure that text is the number itself.
                    Value.WriteToP21(writer);
                    // Closes the wrapper opened with the type name, giving for example
                    // IFCFORCEMEASURE(...).
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
