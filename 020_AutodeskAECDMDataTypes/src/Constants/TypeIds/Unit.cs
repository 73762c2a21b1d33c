/*
 * Unit type ids: Base tags the Length that Piece stores, and three concrete length units follow.
 */
namespace Autodesk.AECDM.DataTypes.Constants.TypeIds;
public static class Unit
{
    public const string Base = "autodesk.unit:unit-2.0.0";
    public const string Centimeters = "autodesk.unit.unit:centimeters-2.0.0";
    public const string Feet = "autodesk.unit.unit:feet-2.0.0";
    public const string Meters = "autodesk.unit.unit:meters-2.0.0";
}
