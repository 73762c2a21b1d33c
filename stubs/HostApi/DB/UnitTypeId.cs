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

        public static ForgeTypeId Acres => Unit("acres");
        public static ForgeTypeId Atmospheres => Unit("atmospheres");
        public static ForgeTypeId Bars => Unit("bars");
        public static ForgeTypeId BritishThermalUnits => Unit("britishThermalUnits");
        public static ForgeTypeId Calories => Unit("calories");
        public static ForgeTypeId CubicCentimeters => Unit("cubicCentimeters");
        public static ForgeTypeId CubicFeet => Unit("cubicFeet");
        public static ForgeTypeId CubicInches => Unit("cubicInches");
        public static ForgeTypeId CubicMeters => Unit("cubicMeters");
        public static ForgeTypeId CubicMillimeters => Unit("cubicMillimeters");
        public static ForgeTypeId CubicYards => Unit("cubicYards");
        public static ForgeTypeId Currency => Unit("currency");
        public static ForgeTypeId DegreesMinutes => Unit("degreesMinutes");
        public static ForgeTypeId DekanewtonMeters => Unit("dekanewtonMeters");
        public static ForgeTypeId DekanewtonMetersPerMeter => Unit("dekanewtonMetersPerMeter");
        public static ForgeTypeId Dekanewtons => Unit("dekanewtons");
        public static ForgeTypeId DekanewtonsPerMeter => Unit("dekanewtonsPerMeter");
        public static ForgeTypeId DekanewtonsPerSquareMeter => Unit("dekanewtonsPerSquareMeter");
        public static ForgeTypeId Hectares => Unit("hectares");
        public static ForgeTypeId InchesOfMercury32DegreesFahrenheit => Unit("inchesOfMercury32DegreesFahrenheit");
        public static ForgeTypeId InchesOfWater60DegreesFahrenheitPer100Feet => Unit("inchesOfWater60DegreesFahrenheitPer100Feet");
        public static ForgeTypeId Joules => Unit("joules");
        public static ForgeTypeId Kilocalories => Unit("kilocalories");
        public static ForgeTypeId KilogramForceMeters => Unit("kilogramForceMeters");
        public static ForgeTypeId KilogramForceMetersPerMeter => Unit("kilogramForceMetersPerMeter");
        public static ForgeTypeId KilogramsForce => Unit("kilogramsForce");
        public static ForgeTypeId KilogramsForcePerMeter => Unit("kilogramsForcePerMeter");
        public static ForgeTypeId KilogramsForcePerSquareMeter => Unit("kilogramsForcePerSquareMeter");
        public static ForgeTypeId KilonewtonMeters => Unit("kilonewtonMeters");
        public static ForgeTypeId KilonewtonMetersPerMeter => Unit("kilonewtonMetersPerMeter");
        public static ForgeTypeId Kilonewtons => Unit("kilonewtons");
        public static ForgeTypeId KilonewtonsPerMeter => Unit("kilonewtonsPerMeter");
        public static ForgeTypeId KilonewtonsPerSquareCentimeter => Unit("kilonewtonsPerSquareCentimeter");
        public static ForgeTypeId KilonewtonsPerSquareMeter => Unit("kilonewtonsPerSquareMeter");
        public static ForgeTypeId KilonewtonsPerSquareMillimeter => Unit("kilonewtonsPerSquareMillimeter");
        public static ForgeTypeId Kilopascals => Unit("kilopascals");
        public static ForgeTypeId KilowattHours => Unit("kilowattHours");
        public static ForgeTypeId KipsPerInch => Unit("kipsPerInch");
        public static ForgeTypeId KipsPerSquareInch => Unit("kipsPerSquareInch");
        public static ForgeTypeId Liters => Unit("liters");
        public static ForgeTypeId MeganewtonMeters => Unit("meganewtonMeters");
        public static ForgeTypeId MeganewtonMetersPerMeter => Unit("meganewtonMetersPerMeter");
        public static ForgeTypeId Meganewtons => Unit("meganewtons");
        public static ForgeTypeId MeganewtonsPerMeter => Unit("meganewtonsPerMeter");
        public static ForgeTypeId MeganewtonsPerSquareMeter => Unit("meganewtonsPerSquareMeter");
        public static ForgeTypeId Megapascals => Unit("megapascals");
        public static ForgeTypeId MillimetersOfMercury => Unit("millimetersOfMercury");
        public static ForgeTypeId NewtonsPerSquareMillimeter => Unit("newtonsPerSquareMillimeter");
        public static ForgeTypeId Pascals => Unit("pascals");
        public static ForgeTypeId PoundForceFeet => Unit("poundForceFeet");
        public static ForgeTypeId PoundForceFeetPerFoot => Unit("poundForceFeetPerFoot");
        public static ForgeTypeId PoundsForce => Unit("poundsForce");
        public static ForgeTypeId PoundsForcePerFoot => Unit("poundsForcePerFoot");
        public static ForgeTypeId PoundsForcePerSquareFoot => Unit("poundsForcePerSquareFoot");
        public static ForgeTypeId PoundsForcePerSquareInch => Unit("poundsForcePerSquareInch");
        public static ForgeTypeId RatioTo1 => Unit("ratioTo1");
        public static ForgeTypeId SquareCentimetersPerMeter => Unit("squareCentimetersPerMeter");
        public static ForgeTypeId SquareFeetPerFoot => Unit("squareFeetPerFoot");
        public static ForgeTypeId SquareMillimetersPerMeter => Unit("squareMillimetersPerMeter");
        public static ForgeTypeId Therms => Unit("therms");
        public static ForgeTypeId TonneForceMeters => Unit("tonneForceMeters");
        public static ForgeTypeId TonneForceMetersPerMeter => Unit("tonneForceMetersPerMeter");
        public static ForgeTypeId TonnesForce => Unit("tonnesForce");
        public static ForgeTypeId TonnesForcePerMeter => Unit("tonnesForcePerMeter");
        public static ForgeTypeId TonnesForcePerSquareMeter => Unit("tonnesForcePerSquareMeter");
        public static ForgeTypeId UsGallons => Unit("usGallons");

        private static ForgeTypeId Unit(string name) => new ForgeTypeId($"autodesk.unit.unit:{name}-2.0.0");
    }
}
