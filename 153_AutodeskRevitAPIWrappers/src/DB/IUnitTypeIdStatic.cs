/*
 * Interface over Revit's static UnitTypeId length-unit identifiers, each exposed as an
 * IForgeTypeId, so code can choose display units without touching the static class directly.
 */
using Autodesk.Revit.API.Wrappers.DB.Impl;

namespace Autodesk.Revit.API.Wrappers.DB;
/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.UnitTypeId" />.
/// </summary>
public interface IUnitTypeIdStatic
{
    IForgeTypeId Centimeters { get; }
    IForgeTypeId Decimeters { get; }
    IForgeTypeId Feet { get; }
    IForgeTypeId FeetFractionalInches { get; }
    IForgeTypeId FractionalInches { get; }
    IForgeTypeId Inches { get; }
    IForgeTypeId Meters { get; }
    IForgeTypeId MetersCentimeters { get; }
    IForgeTypeId Millimeters { get; }
    IForgeTypeId UsSurveyFeet { get; }
}
