// Stand-in for the CAD host's data-model API: GroupTypeId, the ids of the groups parameters show under.
namespace Autodesk.Revit.DB
{
    public static class GroupTypeId
    {
        public static ForgeTypeId Geometry => new ForgeTypeId("autodesk.parameter.group:geometry-1.0.0");
        public static ForgeTypeId IdentityData => new ForgeTypeId("autodesk.parameter.group:identityData-1.0.0");
        public static ForgeTypeId Electrical => new ForgeTypeId("autodesk.parameter.group:electrical-1.0.0");
        public static ForgeTypeId ElectricalLoads => new ForgeTypeId("autodesk.parameter.group:electricalLoads-1.0.0");
        public static ForgeTypeId Mechanical => new ForgeTypeId("autodesk.parameter.group:mechanical-1.0.0");
        public static ForgeTypeId MechanicalAirflow => new ForgeTypeId("autodesk.parameter.group:mechanicalAirflow-1.0.0");
        public static ForgeTypeId Materials => new ForgeTypeId("autodesk.parameter.group:materials-1.0.0");
        public static ForgeTypeId Plumbing => new ForgeTypeId("autodesk.parameter.group:plumbing-1.0.0");
        public static ForgeTypeId AdskModelProperties => new ForgeTypeId("autodesk.parameter.group:adskModelProperties-1.0.0");
    }
}
