/*
 * Holds a single choice of the IfcValue select (a measure, number, text or logical value) and
 * writes it as P21 text. Each implicit conversion stores its argument in Value. Every typed field
 * overlaps that same reference through explicit layout, so whichever field was set last is the one
 * choice held. WriteToP21 reads only Value and picks one of three outputs: "$" when it is null,
 * "#" plus EIN when it is a P21Instance, and otherwise the runtime type name in upper case
 * wrapping the value's own output. A default IfcValue that was never assigned is the empty choice.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcValue: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcValue
    {
        /// <summary>
        /// This is the one slot every conversion writes and the only member WriteToP21 reads; null
        /// stands for no choice and is written as "$". Because IfcValue is a struct, copying it
        /// copies this reference. Two copies then share one measure object, but storing a new
        /// choice in one copy leaves the other unchanged.
        /// </summary>
        [FieldOffset(0)]
        public P21Base Value;
        /// <summary>
        /// Reading any typed field returns whatever reference Value holds, with no type check. Test
        /// Value's runtime type first, for example Value is IfcVolumeMeasure, before using a field
        /// such as this one.
        /// </summary>
        [FieldOffset(0)]
        public IfcVolumeMeasure AIfcVolumeMeasure;
        /// <summary>
        /// Every field sits at offset 0, so the struct is one reference wide however many choices
        /// are listed, and adding a choice does not make it larger.
        /// </summary>
        [FieldOffset(0)]
        public IfcTimeMeasure AIfcTimeMeasure;
        [FieldOffset(0)]
        public IfcThermodynamicTemperatureMeasure AIfcThermodynamicTemperatureMeasure;
        [FieldOffset(0)]
        public IfcSolidAngleMeasure AIfcSolidAngleMeasure;
        /// <summary>
        /// The keyword written depends on the object's runtime type, not on the field used to store
        /// it. An IfcPositiveRatioMeasure stored through Value still comes out as
        /// IFCPOSITIVERATIOMEASURE(...), and an IfcRatioMeasure as IFCRATIOMEASURE(...).
        /// </summary>
        [FieldOffset(0)]
        public IfcPositiveRatioMeasure AIfcPositiveRatioMeasure;
        /// <summary>
        /// The runtime accepts fields overlapping at one offset only when they are all object
        /// references. Every field here must stay a class type, because a value-type field at
        /// offset 0 would stop the struct from loading.
        /// </summary>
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
        /// <summary>
        /// Assigning through a typed field sets Value too, since both share offset 0. After
        /// v.AIfcLengthMeasure = m, Value is m, and WriteToP21 writes IFCLENGTHMEASURE( followed by
        /// m's own output and ).
        /// </summary>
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
        /// An IfcValue variable is a struct and can never be null itself; absence is expressed only
        /// by Value being null.
        /// </summary>
        [FieldOffset(0)]
        public IfcInteger AIfcInteger;
        /// <summary>
        /// Setting one typed field replaces any earlier choice. After v.AIfcReal = r and then
        /// v.AIfcInteger = i, Value holds only i, and the select writes IFCINTEGER(...).
        /// </summary>
        [FieldOffset(0)]
        public IfcReal AIfcReal;
        /// <summary>
        /// IfcBoolean and IfcLogical are separate choices, and the wrapping keyword IFCBOOLEAN or
        /// IFCLOGICAL records which one was made, so store the type that matches the intended
        /// choice.
        /// </summary>
        [FieldOffset(0)]
        public IfcBoolean AIfcBoolean;
        [FieldOffset(0)]
        public IfcIdentifier AIfcIdentifier;
        /// <summary>
        /// The same content stored as an IfcText comes out as IFCTEXT(...), while stored as an
        /// IfcLabel or IfcIdentifier it comes out as IFCLABEL(...) or IFCIDENTIFIER(...).
        /// </summary>
        [FieldOffset(0)]
        public IfcText AIfcText;
        [FieldOffset(0)]
        public IfcLabel AIfcLabel;
        [FieldOffset(0)]
        public IfcLogical AIfcLogical;
        [FieldOffset(0)]
        public IfcCurvatureMeasure AIfcCurvatureMeasure;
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
        [FieldOffset(0)]
        public IfcShearModulusMeasure AIfcShearModulusMeasure;

        /// <summary>
        /// Every conversion only sets Value. An IfcVolumeMeasure variable holding null therefore
        /// converts to an IfcValue whose Value is null, and that IfcValue writes "$" instead of
        /// throwing.
        /// </summary>
        public static implicit operator IfcValue(IfcVolumeMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcTimeMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcThermodynamicTemperatureMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcSolidAngleMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcPositiveRatioMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcRatioMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcPositivePlaneAngleMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcPlaneAngleMeasure value)
        {
            return new IfcValue { Value = value };
        }

        /// <summary>
        /// The conversion is chosen by the argument's static type at compile time. A value held in
        /// a P21Base variable matches none of these operators and is stored with new IfcValue {
        /// Value = x } instead.
        /// </summary>
        public static implicit operator IfcValue(IfcParameterValue value)
        {
            return new IfcValue { Value = value };
        }

        /// <summary>
        /// Because these operators are implicit, a measure passed to a parameter, field or local of
        /// type IfcValue is wrapped without any cast at the call site.
        /// </summary>
        public static implicit operator IfcValue(IfcNumericMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcMassMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcPositiveLengthMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcLengthMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcElectricCurrentMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcDescriptiveMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcCountMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcContextDependentMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcAreaMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcAmountOfSubstanceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcLuminousIntensityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcNormalisedRatioMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcInteger value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcReal value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcBoolean value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcIdentifier value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcText value)
        {
            return new IfcValue { Value = value };
        }

        /// <summary>
        /// With this conversion, a label can be handed wherever an IfcValue is expected; the label
        /// is written as IFCLABEL( followed by its own output and ).
        /// </summary>
        public static implicit operator IfcValue(IfcLabel value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcLogical value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcCurvatureMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcDynamicViscosityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcElectricVoltageMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcForceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcFrequencyMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcHeatingValueMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcIonConcentrationMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcIsothermalMoistureCapacityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcLinearForceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcLinearMomentMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcLinearStiffnessMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcLinearVelocityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcLuminousFluxMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcLuminousIntensityDistributionMeasure value)
        {
            return new IfcValue { Value = value };
        }

        /// <summary>
        /// The conversion stores the reference, not a copy. If the measure object is changed after
        /// conversion, the select writes the changed value.
        /// </summary>
        public static implicit operator IfcValue(IfcMassDensityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcMassPerLengthMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcModulusOfElasticityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcModulusOfLinearSubgradeReactionMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcModulusOfRotationalSubgradeReactionMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcModulusOfSubgradeReactionMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcMoistureDiffusivityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcMolecularWeightMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcMomentOfInertiaMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcPHMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcPlanarForceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcPowerMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcPressureMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcRotationalStiffnessMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcSectionModulusMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcSpecificHeatCapacityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcThermalConductivityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcThermalExpansionCoefficientMeasure value)
        {
            return new IfcValue { Value = value };
        }

        /// <summary>
        /// IfcTorqueMeasure derives from REAL and has its own conversion from double, but C#
        /// applies at most one user-defined conversion in a row. A double must first become an
        /// IfcTorqueMeasure, as in (IfcTorqueMeasure)2.5, before it converts to IfcValue.
        /// </summary>
        public static implicit operator IfcValue(IfcTorqueMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcCompoundPlaneAngleMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcMonetaryMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcAbsorbedDoseMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcAccelerationMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcAngularVelocityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcDoseEquivalentMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcElectricCapacitanceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcElectricChargeMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcElectricConductanceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcElectricResistanceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcEnergyMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcHeatFluxDensityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcIlluminanceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcInductanceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcIntegerCountRateMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcKinematicViscosityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcMagneticFluxMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcMagneticFluxDensityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcMassFlowRateMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcRadioActivityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcSoundPowerMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcSoundPressureMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcThermalAdmittanceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcThermalResistanceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcThermalTransmittanceMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcVaporPermeabilityMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcVolumetricFlowRateMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcWarpingConstantMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcWarpingMomentMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcTemperatureGradientMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcRotationalFrequencyMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcRotationalMassMeasure value)
        {
            return new IfcValue { Value = value };
        }

        public static implicit operator IfcValue(IfcSectionalAreaIntegralMeasure value)
        {
            return new IfcValue { Value = value };
        }

        /// <summary>
        /// A new choice needs only a conversion like this one to be stored and written, since
        /// WriteToP21 reads Value and takes the keyword from the runtime type. A matching typed
        /// field at offset 0 only adds typed reading.
        /// </summary>
        public static implicit operator IfcValue(IfcShearModulusMeasure value)
        {
            return new IfcValue { Value = value };
        }

        /// <summary>
        /// Writes only the select's own token, with no comma, space or line break around it, so the
        /// caller places the separators between parameters.
        /// </summary>
        public void WriteToP21(StreamWriter writer)
        {
            // The braceless else at the end pairs with this null test, not with the type test,
            // because the inner if already has its own else; a null Value therefore writes "$".
            if (Value != null)
                if (Value is P21Instance)
                {
                    // The is test just above guarantees that this as-cast yields the same non-null
                    // object.
                    P21Instance instance = Value as P21Instance;
                    // An entity is written as a reference only, with no type name: an instance
                    // whose EIN is 42 becomes #42. This test runs before the wrapping branch, so a
                    // P21Instance never reaches the type-name form.
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // GetType gives the runtime class, so IfcPHMeasure becomes IFCPHMEASURE and
                    // IfcThermalConductivityMeasure becomes IFCTHERMALCONDUCTIVITYMEASURE. A
                    // subclass would write its own name, not the name of the field it was stored
                    // through.
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    // The inner value writes its own content to the same writer between the
                    // parentheses. Nothing here formats or checks that content, so the form of
                    // numbers and text is decided by that value's WriteToP21.
                    Value.WriteToP21(writer);
                    // This is written only after the inner call returns. If that call throws, the
                    // keyword and opening parenthesis are already in the writer without the
                    // closing one.
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
