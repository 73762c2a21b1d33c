// Stand-in for the CAD host's data-model API: UnitUtils, conversion between internal units (feet, radians) and other units.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class UnitUtils
    {
        /// <summary>Units per internal unit.</summary>
        private static readonly Dictionary<string, double> s_perInternal = new Dictionary<string, double>
        {
            // stress internal kg/(ft·s²), density kg/ft³
            ["newtonsPerSquareMillimeter"] = 1e-6 / 0.3048, ["kilogramsPerCubicMeter"] = 1 / (0.3048 * 0.3048 * 0.3048),
            ["feet"] = 1, ["inches"] = 12, ["meters"] = 0.3048, ["centimeters"] = 30.48, ["millimeters"] = 304.8,
            ["radians"] = 1, ["degrees"] = 180 / Math.PI, ["gradians"] = 200 / Math.PI, ["usSurveyFeet"] = 0.3048 * 3937 / 1200,
            // structural units: internal force is kg·ft/s², moment kg·ft²/s², area ft²
            ["newtons"] = 0.3048, ["kips"] = 0.3048 / 4448.2216152605, ["newtonMeters"] = 0.3048 * 0.3048,
            ["kipFeet"] = 0.3048 / 4448.2216152605, ["newtonsPerMeter"] = 1, ["kipsPerFoot"] = 0.3048 / 4448.2216152605,
            ["newtonMetersPerMeter"] = 0.3048, ["kipFeetPerFoot"] = 0.3048 / 4448.2216152605, ["newtonsPerSquareMeter"] = 1 / 0.3048,
            ["kipsPerSquareFoot"] = 1 / 0.3048 / (4448.2216152605 / (0.3048 * 0.3048)), ["squareFeet"] = 1, ["squareMeters"] = 0.3048 * 0.3048,
            ["squareInches"] = 144, ["squareCentimeters"] = 929.0304, ["squareMillimeters"] = 92903.04, ["squareMetersPerMeter"] = 0.3048,
            ["squareInchesPerFoot"] = 144, ["cubicFeet"] = 1, ["cubicMeters"] = 0.3048 * 0.3048 * 0.3048,
            // flow is internally ft³/s, velocity ft/s
            ["cubicFeetPerMinute"] = 60, ["usGallonsPerMinute"] = 60 * 1728 / 231.0, ["feetPerMinute"] = 60, ["feetPerSecond"] = 1
        };

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / PerInternal(unitTypeId);

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * PerInternal(unitTypeId);

        public static XYZ ConvertPointFromInternalUnits(XYZ point, ForgeTypeId unitTypeId) => point * PerInternal(unitTypeId);

        public static double Convert(double value, ForgeTypeId currentUnitTypeId, ForgeTypeId desiredUnitTypeId) =>
            ConvertFromInternalUnits(ConvertToInternalUnits(value, currentUnitTypeId), desiredUnitTypeId);

        /// <summary>Whether the id is a unit the host can convert (a "unit" id of a known unit).</summary>
        public static bool IsUnit(ForgeTypeId unitTypeId)
        {
            if (unitTypeId == null || !unitTypeId.TypeId.StartsWith("autodesk.unit.unit:"))
                return false;
            try
            {
                PerInternal(unitTypeId);
                return true;
            }
            catch (Exceptions.ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Only the units in the table convert, by a plain factor. Any other unit, such as
        /// fahrenheit, throws ArgumentException in this stub, whereas the host converts it
        /// (temperatures with an offset).
        /// </summary>
        private static double PerInternal(ForgeTypeId unitTypeId)
        {
            string id = unitTypeId.TypeId;
            int start = id.IndexOf(':') + 1, end = id.LastIndexOf('-');
            string name = end > start ? id.Substring(start, end - start) : id.Substring(start);
            return s_perInternal.TryGetValue(name, out double factor) ? factor
                : throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The unit is not a measurable unit.", "unitTypeId");
        }
    }
}
