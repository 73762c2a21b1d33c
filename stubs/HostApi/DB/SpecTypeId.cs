// Stand-in for the CAD host's data-model API: SpecTypeId, the ids of measurable specs.
namespace Autodesk.Revit.DB
{
    public static class SpecTypeId
    {
        // the MEP sizing specs (part 062)
        public static ForgeTypeId AirFlow => new ForgeTypeId("autodesk.spec.aec.hvac:airFlow-2.0.0");
        public static ForgeTypeId DuctSize => new ForgeTypeId("autodesk.spec.aec.hvac:ductSize-2.0.0");
        public static ForgeTypeId CableTraySize => new ForgeTypeId("autodesk.spec.aec.electrical:cableTraySize-2.0.0");
        public static ForgeTypeId ConduitSize => new ForgeTypeId("autodesk.spec.aec.electrical:conduitSize-2.0.0");
        public static ForgeTypeId HvacDensity => new ForgeTypeId("autodesk.spec.aec.hvac:density-2.0.0");
        public static ForgeTypeId HvacFriction => new ForgeTypeId("autodesk.spec.aec.hvac:friction-2.0.0");
        public static ForgeTypeId HvacRoughness => new ForgeTypeId("autodesk.spec.aec.hvac:roughness-2.0.0");
        public static ForgeTypeId HvacViscosity => new ForgeTypeId("autodesk.spec.aec.hvac:viscosity-2.0.0");
        public static ForgeTypeId Flow => new ForgeTypeId("autodesk.spec.aec.piping:flow-2.0.0");
        public static ForgeTypeId PipeSize => new ForgeTypeId("autodesk.spec.aec.piping:pipeSize-2.0.0");
        public static ForgeTypeId PipingDensity => new ForgeTypeId("autodesk.spec.aec.piping:density-2.0.0");
        public static ForgeTypeId PipingFriction => new ForgeTypeId("autodesk.spec.aec.piping:friction-2.0.0");
        public static ForgeTypeId PipingRoughness => new ForgeTypeId("autodesk.spec.aec.piping:roughness-2.0.0");
        public static ForgeTypeId PipingTemperature => new ForgeTypeId("autodesk.spec.aec.piping:temperature-2.0.0");
        public static ForgeTypeId PipingVelocity => new ForgeTypeId("autodesk.spec.aec.piping:velocity-2.0.0");
        public static ForgeTypeId PipingViscosity => new ForgeTypeId("autodesk.spec.aec.piping:viscosity-2.0.0");
        public static ForgeTypeId AreaForce => new ForgeTypeId("autodesk.spec.aec:areaForce-2.0.0");
        public static ForgeTypeId Displacement => new ForgeTypeId("autodesk.spec.aec:displacement-2.0.0");
        public static ForgeTypeId Rotation => new ForgeTypeId("autodesk.spec.aec:rotation-2.0.0");
        public static ForgeTypeId Angle => new ForgeTypeId("autodesk.spec.aec:angle-2.0.0");

        public static ForgeTypeId Area => new ForgeTypeId("autodesk.spec.aec:area-2.0.0");

        public static ForgeTypeId Volume => new ForgeTypeId("autodesk.spec.aec:volume-2.0.0");

        public static ForgeTypeId MassDensity => new ForgeTypeId("autodesk.spec.aec:massDensity-2.0.0");

        public static ForgeTypeId Mass => new ForgeTypeId("autodesk.spec.aec:mass-2.0.0");

        public static ForgeTypeId Period => new ForgeTypeId("autodesk.spec.aec:period-2.0.0");

        public static ForgeTypeId HvacTemperature => new ForgeTypeId("autodesk.spec.aec.hvac:temperature-2.0.0");

        public static ForgeTypeId HvacVelocity => new ForgeTypeId("autodesk.spec.aec.hvac:velocity-2.0.0");

        public static ForgeTypeId Force => new ForgeTypeId("autodesk.spec.aec.structural:force-2.0.0");

        public static ForgeTypeId Stress => new ForgeTypeId("autodesk.spec.aec.structural:stress-2.0.0");

        public static ForgeTypeId HvacPower => new ForgeTypeId("autodesk.spec.aec.hvac:power-2.0.0");

        public static ForgeTypeId HvacEnergy => new ForgeTypeId("autodesk.spec.aec.energy:energy-2.0.0");

        public static ForgeTypeId Current => new ForgeTypeId("autodesk.spec.aec.electrical:current-2.0.0");

        public static ForgeTypeId ElectricalPotential => new ForgeTypeId("autodesk.spec.aec.electrical:electricalPotential-2.0.0");

        public static ForgeTypeId ElectricalFrequency => new ForgeTypeId("autodesk.spec.aec.electrical:electricalFrequency-2.0.0");

        public static ForgeTypeId Currency => new ForgeTypeId("autodesk.spec.aec:currency-2.0.0");

        public static class String
        {
            public static ForgeTypeId Text => new ForgeTypeId("autodesk.spec:spec.string-2.0.0");
        }

        public static class Int
        {
            public static ForgeTypeId Integer => new ForgeTypeId("autodesk.spec:spec.int64-2.0.0");
        }

        public static ForgeTypeId Number => new ForgeTypeId("autodesk.spec.aec:number-2.0.0");

        public static class Boolean
        {
            public static ForgeTypeId YesNo => new ForgeTypeId("autodesk.spec:spec.bool-1.0.0");
        }

        public static ForgeTypeId Stationing => new ForgeTypeId("autodesk.spec.aec.infrastructure:stationing-1.0.0");

        public static ForgeTypeId Length => new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId LinearForce => new ForgeTypeId("autodesk.spec.aec.structural:linearForce-2.0.0");
        public static ForgeTypeId LinearMoment => new ForgeTypeId("autodesk.spec.aec.structural:linearMoment-2.0.0");
        public static ForgeTypeId Moment => new ForgeTypeId("autodesk.spec.aec.structural:moment-2.0.0");
        public static ForgeTypeId ReinforcementArea => new ForgeTypeId("autodesk.spec.aec.structural:reinforcementArea-2.0.0");
        public static ForgeTypeId ReinforcementAreaPerUnitLength => new ForgeTypeId("autodesk.spec.aec.structural:reinforcementAreaPerUnitLength-2.0.0");
        public static ForgeTypeId Custom => new ForgeTypeId("autodesk.spec:custom-1.0.0");

        public static ForgeTypeId ReinforcementSpacing => new ForgeTypeId("autodesk.spec.aec.structural:reinforcementSpacing-2.0.0");
    }
}
