/*
 * Exposes a Revit ForgeTypeId through IForgeTypeId, passing the string id through unchanged. Name
 * comparison is delegated to Revit after the other id is unwrapped.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class ForgeTypeIdAdapter(ForgeTypeId instance) : RevitAdapter<ForgeTypeId>(instance), IForgeTypeId
{
    public string TypeId => Instance.TypeId;

    public bool NameEquals(IForgeTypeId other)
    {
        if (other == null)
            throw new ArgumentNullException(nameof(other));

        return Instance.NameEquals(other.ToRevit<ForgeTypeId>());
    }
}
