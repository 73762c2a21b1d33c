/*
 * Wraps Revit FormatOptions, exposing only its unit type id, which is wrapped in a new
 * ForgeTypeIdAdapter on each call.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class FormatOptionsAdapter(FormatOptions instance) : RevitAdapter<FormatOptions>(instance), IFormatOptions
{
    public IForgeTypeId GetUnitTypeId()
    {
        return new ForgeTypeIdAdapter(Instance.GetUnitTypeId());
    }
}
