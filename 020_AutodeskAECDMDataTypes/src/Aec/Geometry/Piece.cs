/*
 * Assembles a geometry piece from three parts. The geometry value is tagged OneOf the binary-data,
 * instance and primitive type ids. The storage length unit is wrapped in a Length tagged AnyOf the
 * unit base id. The transform passes through Transform.AttachAnyOf before it is stored.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Geometry;
using Autodesk.AECDM.DataTypes.Unit;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Aec.Geometry;

public sealed class Piece : GenericComplexSingle
{
    private static readonly PropertyTypeInfo geometryTypeInfo
        = PropertyTypeInfo.OneOf([
            TypeIds.Aec.Geometry.BinaryData,
            TypeIds.Aec.Geometry.Instance,
            TypeIds.Aec.Geometry.Primitive,
        ]);

    private static readonly PropertyTypeInfo lengthUnitTypeInfo
        = PropertyTypeInfo.AnyOf(TypeIds.Unit.Base);

    public Piece(GenericComplexSingle geometry, Length.Unit lengthUnit, GenericComplexSingle transform)
        : base(TypeIds.Aec.Geometry.Piece)
    {
        geometry.ThrowIfNull(nameof(geometry));
        transform.ThrowIfNull(nameof(transform));

        geometry.SetTypeInfo(geometryTypeInfo);
        AddProperty(PropertyKeys.Geometry, geometry);

        var length = new Length(lengthUnit);
        length.SetTypeInfo(lengthUnitTypeInfo);
        AddProperty(PropertyKeys.StorageLengthUnit, length);

        // The argument is passed by ref, so the call may replace the local; the property added
        // next is whatever transform refers to afterwards.
        Transform.AttachAnyOf(ref transform);
        AddProperty(PropertyKeys.Transform, transform);
    }

    /// <summary>
    /// The cast is required: without it, overload resolution would select this same constructor and
    /// the chaining would call itself, which C# rejects.
    /// </summary>
    public Piece(Instance instance, Length.Unit unit, GenericComplexSingle transform)
        : this((GenericComplexSingle)instance, unit, transform) { }
}
