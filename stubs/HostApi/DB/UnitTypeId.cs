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
        public static ForgeTypeId Newtons => Unit("newtons");
        public static ForgeTypeId Kips => Unit("kips");
        public static ForgeTypeId NewtonMeters => Unit("newtonMeters");
        public static ForgeTypeId KipFeet => Unit("kipFeet");
        public static ForgeTypeId NewtonsPerMeter => Unit("newtonsPerMeter");
        public static ForgeTypeId KipsPerFoot => Unit("kipsPerFoot");
        public static ForgeTypeId NewtonMetersPerMeter => Unit("newtonMetersPerMeter");
        public static ForgeTypeId KipFeetPerFoot => Unit("kipFeetPerFoot");
        public static ForgeTypeId NewtonsPerSquareMeter => Unit("newtonsPerSquareMeter");
        public static ForgeTypeId KipsPerSquareFoot => Unit("kipsPerSquareFoot");
        public static ForgeTypeId SquareFeet => Unit("squareFeet");
        public static ForgeTypeId SquareMeters => Unit("squareMeters");
        public static ForgeTypeId SquareInches => Unit("squareInches");
        public static ForgeTypeId SquareCentimeters => Unit("squareCentimeters");
        public static ForgeTypeId SquareMillimeters => Unit("squareMillimeters");
        public static ForgeTypeId SquareMetersPerMeter => Unit("squareMetersPerMeter");
        public static ForgeTypeId SquareInchesPerFoot => Unit("squareInchesPerFoot");
        /// <summary>A value that has no unit: kept as it is.</summary>
        public static ForgeTypeId Custom => new ForgeTypeId("autodesk.unit.unit:custom-1.0.0");

        private static ForgeTypeId Unit(string name) => new ForgeTypeId($"autodesk.unit.unit:{name}-2.0.0");
    }
}
