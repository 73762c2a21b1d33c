/*
 * Wraps Revit Units, returning the format options for a given unit type as a new adapter.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class UnitsAdapter(Units instance) : RevitAdapter<Units>(instance), IUnits
{
    public IFormatOptions GetFormatOptions(IForgeTypeId unitType)
    {
        // A null unit type throws ArgumentNullException before it is unwrapped.
        if (unitType == null)
            throw new ArgumentNullException(nameof(unitType));

        var id = unitType.ToRevit<ForgeTypeId>();
        var options = Instance.GetFormatOptions(id);

        // Each call creates a new adapter, even for the same unit type.
        return new FormatOptionsAdapter(options);
    }
}
