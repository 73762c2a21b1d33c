/*
 * Groups coordinate reference system values under caller-chosen string keys and stores them as one
 * map typed by the coordinate reference system id. Geolocations hold this set wherever a CRS is
 * expected.
 */
using System.Collections.Generic;
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Utility;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public sealed class CrsEncodingSet : GenericComplexSingle
{
    public CrsEncodingSet(IReadOnlyDictionary<string, CoordinateReferenceSystem> coordinateReferenceSystems)
        : base(TypeIds.Aec.Geospatial.CrsEncodingSet)
    {
        AddProperty(PropertyKeys.CrsEncodingSet_Encodings, new GenericComplexMap<CoordinateReferenceSystem>(TypeIds.Aec.Geospatial.CoordinateReferenceSystem, coordinateReferenceSystems));
    }
}
