/*
 * Maps a length unit to its versioned unit type id, making a value with no properties that is
 * identified only by that id. The constructor calls ToTypeId first, so an unsupported unit fails
 * construction.
 */
using Autodesk.AECDM.DataTypes.Utility;
using System;

namespace Autodesk.AECDM.DataTypes.Unit
{
    public sealed class Length : GenericComplexSingle
    {
        public enum Unit
        {
            Centimeters,
            Feet,
            Meters,
            Millimeter,
            /// <summary>
            /// Centimeter and Foot alias Centimeters and Feet, so they share type ids; Millimeter
            /// has no alias but still maps to the millimeters id.
            /// </summary>
            Centimeter = Centimeters,
            Foot = Feet,
        }

        public Length(Unit unit) : base(ToTypeId(unit)) { }

        /// <summary>
        /// Any value outside the listed members, for example one cast from an int, throws.
        /// </summary>
        public static string ToTypeId(Unit unit)
        {
            switch (unit)
            {
                case Unit.Centimeters:
                    return "autodesk.unit.unit:centimeters-2.0.0";

                case Unit.Feet:
                    return "autodesk.unit.unit:feet-2.0.0";

                case Unit.Meters:
                    return "autodesk.unit.unit:meters-2.0.0";

                case Unit.Millimeter:
                    return "autodesk.unit.unit:millimeters-2.0.0";

                default:
                    throw new ArgumentException("Invalid unit type", "unit");
            }
        }
    }
}
