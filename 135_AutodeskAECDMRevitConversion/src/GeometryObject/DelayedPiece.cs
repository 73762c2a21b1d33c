/*
 * Pairs a Piece with the SerializationResult kept as its Symbol.
 */
using Autodesk.AECDM.ApsJsonSerializer;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.RevitConversion.Utilities;
using Autodesk.AECDM.DataTypes.Aec.Geometry;

namespace Autodesk.AECDM.RevitConversion.GeometryObject;

/// <summary>
/// As a struct, assignment copies both properties, so a setter changes only that copy.
/// </summary>
internal struct DelayedPiece
{
    internal Piece Piece { get; set; }
    internal SerializationResult Symbol { get; set; }
}
