/*
 * Pairs a binary reference with a format. The reference is stored as it is given. The format enum
 * is turned into a type id by BinaryFormat.ToTypeId, and that id names a new complex value with no
 * properties, which is tagged AnyOf the format base id.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Data;
using static Autodesk.AECDM.DataTypes.Data.BinaryFormat;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Aec.Geometry;
public sealed class BinaryData : GenericComplexSingle
{
    public BinaryData(BinaryReference dataReference, Format format)
        : base(TypeIds.Aec.Geometry.BinaryData)
    {
        AddProperty(PropertyKeys.Data, dataReference);
        var binaryFormat = new GenericComplexSingle(BinaryFormat.ToTypeId(format));
        binaryFormat.SetTypeInfo(binaryFormatTypeInfo);
        AddProperty(PropertyKeys.Format, binaryFormat);
    }

    /// <summary>
    /// An instance field whose initializer runs before the constructor body, so it is already set
    /// when the constructor uses it.
    /// </summary>
    private readonly PropertyTypeInfo binaryFormatTypeInfo
        = PropertyTypeInfo.AnyOf(TypeIds.Data.Format.Base);
}
