/*
 * Exposes ten fixed Revit unit identifiers through an instance interface. Each property read
 * creates a fresh ForgeTypeIdAdapter, so two reads of Feet are different objects; compare them
 * with NameEquals rather than by reference.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class UnitTypeIdStaticAdapter : IUnitTypeIdStatic
{
    public IForgeTypeId Feet => new ForgeTypeIdAdapter(UnitTypeId.Feet);

    public IForgeTypeId FeetFractionalInches => new ForgeTypeIdAdapter(UnitTypeId.FeetFractionalInches);

    public IForgeTypeId Inches => new ForgeTypeIdAdapter(UnitTypeId.Inches);

    public IForgeTypeId FractionalInches => new ForgeTypeIdAdapter(UnitTypeId.FractionalInches);

    public IForgeTypeId Meters => new ForgeTypeIdAdapter(UnitTypeId.Meters);

    public IForgeTypeId Decimeters => new ForgeTypeIdAdapter(UnitTypeId.Decimeters);

    public IForgeTypeId Centimeters => new ForgeTypeIdAdapter(UnitTypeId.Centimeters);

    public IForgeTypeId Millimeters => new ForgeTypeIdAdapter(UnitTypeId.Millimeters);

    public IForgeTypeId MetersCentimeters => new ForgeTypeIdAdapter(UnitTypeId.MetersCentimeters);

    public IForgeTypeId UsSurveyFeet => new ForgeTypeIdAdapter(UnitTypeId.UsSurveyFeet);
}
