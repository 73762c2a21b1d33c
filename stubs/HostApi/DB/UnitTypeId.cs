// Stand-in for the CAD host's data-model API: UnitTypeId, the ids of units.
namespace Autodesk.Revit.DB
{
    public static class UnitTypeId
    {
        public static ForgeTypeId Feet => Unit("feet");
        public static ForgeTypeId FeetFractionalInches => Unit("feetFractionalInches");
        public static ForgeTypeId Inches => Unit("inches");
        public static ForgeTypeId FractionalInches => Unit("fractionalInches");
        public static ForgeTypeId Meters => Unit("meters");
        public static ForgeTypeId Decimeters => Unit("decimeters");
        public static ForgeTypeId Centimeters => Unit("centimeters");
        public static ForgeTypeId Millimeters => Unit("millimeters");
        public static ForgeTypeId MetersCentimeters => Unit("metersCentimeters");
        public static ForgeTypeId UsSurveyFeet => Unit("usSurveyFeet");
        public static ForgeTypeId Degrees => Unit("degrees");
        public static ForgeTypeId Radians => Unit("radians");
        public static ForgeTypeId Gradians => Unit("gradians");

        private static ForgeTypeId Unit(string name) => new ForgeTypeId($"autodesk.unit.unit:{name}-2.0.0");
    }
}
