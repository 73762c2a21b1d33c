/*
 * Pairs an encoding type with the CRS definition text. The enum is written as its ordinal, so WKT2
 * becomes 1, and the member order in Enums.cs is therefore part of the stored data.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public sealed class CoordinateReferenceSystem : GenericComplexSingle
{
    public CoordinateReferenceSystem(CrsEncodingType encodingType, string definition)
        : base(TypeIds.Aec.Geospatial.CoordinateReferenceSystem)
    {
        AddProperty(PropertyKeys.CoordinateReferenceSystem_CrsEncodingType, new PrimitiveSingle<int>((int)encodingType));
        AddProperty(PropertyKeys.CoordinateReferenceSystem_Definition, new PrimitiveSingle<string>(definition));
    }
}
