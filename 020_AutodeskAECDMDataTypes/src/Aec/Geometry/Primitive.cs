/*
 * Wraps a single geometry value as a primitive. The geometry is null-checked, tagged AnyOf the
 * geometry base type id and stored under the geometry key; the primitive id is one of the three
 * ids that Piece accepts.
 */
using Autodesk.AECDM.DataTypes.Geometry;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Aec.Geometry;

using Constants;

public sealed class Primitive : GenericComplexSingle
{
    public Primitive(DataTypes.Geometry.Geometry geometry)
        : base(TypeIds.Aec.Geometry.Primitive)
    {
        geometry.ThrowIfNull(nameof(geometry));
        geometry.SetTypeInfo(geometryTypeInfo);
        AddProperty(PropertyKeys.Geometry, geometry);
    }

    private static readonly PropertyTypeInfo geometryTypeInfo
        = PropertyTypeInfo.AnyOf(TypeIds.Geometry.Base);
}
