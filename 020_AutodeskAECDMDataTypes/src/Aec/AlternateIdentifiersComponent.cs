/*
 * Turns a dictionary of named parameters into an alternate-identifiers component. The dictionary
 * and each of its values pass a null check. The entries are then stored as one map property, keyed
 * by the caller's strings, and the map is tagged with an AnyOf type info over the parameter base
 * type id.
 */
using Autodesk.AECDM.DataTypes.Parameter;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Aec;

using Autodesk.AECDM.DataTypes.Constants;

public sealed class AlternateIdentifiersComponent : GenericComplexSingle
{
    public AlternateIdentifiersComponent(IReadOnlyDictionary<string, Parameter.Parameter>? identifiers) : base(TypeIds.Aec.Component.AlternateIdentifiers)
    {
        identifiers.ThrowIfNull(nameof(identifiers));
        foreach (var identifier in identifiers)
        {
            identifier.Value.ThrowIfNull(nameof(identifier.Value));
        }

        var map = new GenericComplexMap<Parameter.Parameter>(TypeIds.Parameter.Base, identifiers!);

        var parameterTypeInfo = PropertyTypeInfo.AnyOf(TypeIds.Parameter.Base);

        map.SetTypeInfo(parameterTypeInfo);

        AddProperty(PropertyKeys.Identifiers, map);
    }
}
