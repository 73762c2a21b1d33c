/*
 * Converts lengths from Revit internal units to a chosen unit by multiplying with one factor
 * computed at construction.
 */
using Autodesk.AECDM.Math;
using Autodesk.AECDM.RevitConversion.Math;
using Autodesk.Revit.DB;

namespace Autodesk.AECDM.RevitConversion.Utilities
{
    internal sealed class UnitConverter : IUnitConverter
    {
        public UnitConverter(DataTypes.Unit.Length.Unit toUnit)
        {
            // Factor is one internal unit (a foot) expressed in the target unit. For meters it is
            // 0.3048, so Convert(10) gives 3.048.
            Factor = UnitUtils.ConvertFromInternalUnits(1.0,
                new ForgeTypeId(DataTypes.Unit.Length.ToTypeId(toUnit)));
            LengthUnit = toUnit;
        }

        public double Factor;

        public DataTypes.Unit.Length.Unit LengthUnit { get; }

        public double Convert(double value) => value * Factor;
    }
}
