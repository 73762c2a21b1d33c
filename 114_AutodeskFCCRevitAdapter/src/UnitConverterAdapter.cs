/*
 * Converts values between the abstraction's unit choices and Revit's internal units through
 * UnitUtils, in either direction.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IUnitConverter"/>.
    /// </summary>
    public class UnitConverterAdapter : IUnitConverter
    {
        public double ToInternal(double value, UnitTypeAbstraction unitType)
        {
            return UnitUtils.ConvertToInternalUnits(value, ToUnitTypeId(unitType));
        }

        public double FromInternal(double value, UnitTypeAbstraction unitType)
        {
            return UnitUtils.ConvertFromInternalUnits(value, ToUnitTypeId(unitType));
        }

        /// <summary>
        /// Maps the four supported unit kinds to Revit unit ids; any other value throws
        /// ArgumentOutOfRangeException before any conversion. Example: FromInternal(Math.PI,
        /// Degrees) returns 180, since Revit keeps angles internally in radians.
        /// </summary>
        private static ForgeTypeId ToUnitTypeId(UnitTypeAbstraction unitType)
        {
            return unitType switch
            {
                UnitTypeAbstraction.Meters => UnitTypeId.Meters,
                UnitTypeAbstraction.Feet => UnitTypeId.Feet,
                UnitTypeAbstraction.Degrees => UnitTypeId.Degrees,
                UnitTypeAbstraction.Radians => UnitTypeId.Radians,
                _ => throw new System.ArgumentOutOfRangeException(nameof(unitType), unitType, null)
            };
        }
    }
}
