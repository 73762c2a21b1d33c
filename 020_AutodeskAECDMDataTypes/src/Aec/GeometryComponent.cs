/*
 * Builds the geometry component from named pieces. The dictionary and every piece in it are
 * null-checked, then stored as a map whose element type id is the piece id. The alias below
 * resolves Geometry to the Aec.Geometry namespace.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Utility;
using Geometry = Autodesk.AECDM.DataTypes.Aec.Geometry;

namespace Autodesk.AECDM.DataTypes.Aec;

public sealed class GeometryComponent : GenericComplexSingle
{
    public GeometryComponent(IReadOnlyDictionary<string, Geometry.Piece> pieces)
        : base(TypeIds.Aec.Component.Geometry)
    {
        pieces.ThrowIfNull(nameof(pieces));

        foreach (var kvp in pieces)
        {
            kvp.Value.ThrowIfNull(nameof(kvp.Value));
        }

        AddProperty(PropertyKeys.Pieces, new GenericComplexMap<Geometry.Piece>(TypeIds.Aec.Geometry.Piece, pieces));
    }
}
