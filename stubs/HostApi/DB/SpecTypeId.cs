// Stand-in for the CAD host's data-model API: SpecTypeId, the ids of measurable specs.
namespace Autodesk.Revit.DB
{
    public static class SpecTypeId
    {
        public static ForgeTypeId Number => new ForgeTypeId("autodesk.spec.aec:number-2.0.0");

        public static class Boolean
        {
            public static ForgeTypeId YesNo => new ForgeTypeId("autodesk.spec:spec.bool-1.0.0");
        }

        public static ForgeTypeId Stationing => new ForgeTypeId("autodesk.spec.aec.infrastructure:stationing-1.0.0");

        public static ForgeTypeId Length => new ForgeTypeId("autodesk.spec.aec:length-2.0.0");

        public static ForgeTypeId ReinforcementSpacing => new ForgeTypeId("autodesk.spec.aec.structural:reinforcementSpacing-2.0.0");
    }
}
