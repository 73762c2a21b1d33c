/*
 * Checks how data-model values serialize to JSON and how their constructors reject bad input. A
 * typed value is written as an object with "$typeid" naming its schema and "$value" holding its
 * fields, and nested typed values carry their own tags. Json renders the serializer's output
 * without indentation, so whole expected strings can be compared exactly. Other tests pin the
 * byte-size estimate of a generic value and the exception types that malformed matrices, formats,
 * transforms, pieces, identifiers and property lookups raise.
 */
using System;
using System.Collections.Generic;
using Autodesk.AECDM.ApsJsonSerializer;
using Autodesk.AECDM.DataTypes.Aec;
using Autodesk.AECDM.DataTypes.Aec.Geometry;
using Autodesk.AECDM.DataTypes.Aec.Geospatial;
using Autodesk.AECDM.DataTypes.Data;
using Autodesk.AECDM.DataTypes.Geometry;
using Autodesk.AECDM.DataTypes.Geometry.Curve;
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.DataTypes.Unit;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json;
using Xunit;

namespace Autodesk.AECDM.DataTypes.Tests;

public class EncodingTests
{
    /// <summary>
    /// Formatting.None removes all whitespace, so every expected string here is compact. Any change
    /// to key order or number formatting breaks the exact-match asserts; whole doubles are written
    /// with a fraction, so 2 becomes 2.0.
    /// </summary>
    private static string Json(IComplexValue value) => ComponentSerializer.Serialize(value, null).ToString(Formatting.None);

    /// <summary>
    /// The 4x4 identity matrix flattened into 16 values, with ones at indexes 0, 5, 10 and 15.
    /// Matrix44d rejects any other length, as the 15-element case below shows.
    /// </summary>
    private static IList<double> Identity() => new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

    [Fact]
    public void GeometryPiece_TagsItsOpenTypes()
    {
        // Paramrange.Infinite() is written as low 0.0, high 0.0 and type 0 in the expected JSON.
        // The radius is a vector of length 2 along x.
        var circle = new Circle(Paramrange.Infinite(), new Point3d(0, 0, 0), new Vector3d(0, 0, 1), new MeasurableVector3d(2, 0, 0));
        var piece = new Piece(new Primitive(circle), Length.Unit.Feet, new AffineTransform(Identity()));

        // The dictionary key "0" becomes the property name under "pieces".
        var json = Json(Component.Geometry(new Dictionary<string, Piece> { ["0"] = piece }));

        // Only open members carry a $typeid: the piece's geometry, the circle inside the
        // primitive, the unit and the transform. Points, vectors, the range and the matrix are
        // written as plain objects. Feet has no fields, so its $value is an empty object.
        Assert.Equal("{\"$typeid\":\"autodesk.aec:component.geometry-2.0.0\",\"$value\":{\"pieces\":{\"0\":{"
            + "\"geometry\":{\"$typeid\":\"autodesk.aec.geometry:primitive-1.0.0\",\"$value\":{\"geometry\":{\"$typeid\":\"autodesk.geometry.curve:circle-2.0.0\",\"$value\":{"
            + "\"range\":{\"low\":0.0,\"high\":0.0,\"type\":0},\"center\":{\"x\":0.0,\"y\":0.0,\"z\":0.0},\"normal\":{\"x\":0.0,\"y\":0.0,\"z\":1.0},\"radius\":{\"x\":2.0,\"y\":0.0,\"z\":0.0}}}}},"
            + "\"storageLengthUnit\":{\"$typeid\":\"autodesk.unit.unit:feet-2.0.0\",\"$value\":{}},"
            + "\"transform\":{\"$typeid\":\"autodesk.geometry:transform.affine-1.0.0\",\"$value\":{\"matrix\":{\"elements\":[1.0,0.0,0.0,0.0,0.0,1.0,0.0,0.0,0.0,0.0,1.0,0.0,0.0,0.0,0.0,1.0]}}}}}}}", json);
    }

    [Fact]
    public void Geolocation_IsTaggedWithItsKind_AndLeavesOutUnsetValues()
    {
        // The key "wkt" stays as the encoding's property name. CrsEncodingType.WKT2 is written as
        // the integer 1 rather than its name.
        var crs = new CrsEncodingSet(new Dictionary<string, CoordinateReferenceSystem> { ["wkt"] = new(CrsEncodingType.WKT2, "GEOGCRS[\"WGS 84\"]") });
        var data = new GeolocationData("Site", crs, "m", new BoundingBox3d(new Point3d(0, 0, 0), new Point3d(1, 1, 1)));
        var info = new GeolocationInfoComponent(new BasicGeolocation(data, new GeographicCoordinate(47.5, 8.25, 400), crs, rotation: null));

        var json = Json(info);

        // StartsWith fixes the order of the leading fields. The quotes inside the WKT definition
        // appear escaped in the output.
        Assert.StartsWith("{\"$typeid\":\"autodesk.aec.geospatial:component.geolocationInfo-2.0.0\",\"$value\":{\"geolocationDefinition\":{\"$typeid\":\"autodesk.aec.geospatial:basicGeolocation-2.0.0\",\"$value\":{\"name\":\"Site\","
            + "\"primaryCoordinateReferenceSystem\":{\"encodings\":{\"wkt\":{\"crsEncodingType\":1,\"definition\":\"GEOGCRS[\\\"WGS 84\\\"]\"}}},\"linearUnit\":\"m\",", json);
        Assert.Contains("\"geographicReferencePoint\":{\"latitude\":47.5,\"longitude\":8.25,\"ellipsoidHeight\":400.0}", json);
        // A null rotation is left out entirely rather than written as null.
        Assert.DoesNotContain("rotation", json);

        // The derived variant replaces the reference point with a base geolocation and a deriving
        // operation. The operation is an open member and carries its $typeid, while the Reference
        // is written untagged as an objectId wrapper.
        var derived = new DerivedGeolocation(data, new Reference("base-1"), new CoordinateOperation_3dLinearTransform(new Matrix44d(Identity())));
        Assert.Contains("\"derivingOperation\":{\"$typeid\":\"autodesk.aec.geospatial:coordinateOperation_3dLinearTransform-1.0.0\"", Json(derived));
        Assert.Contains("\"baseGeolocation\":{\"objectId\":{\"id\":\"base-1\"}}", Json(derived));
    }

    [Fact]
    public void SizeEstimate_CountsEachArrayElement()
    {
        var single = new GenericComplexSingle("t:s-1.0.0", new Dictionary<string, IValue> { ["ids"] = new PrimitiveArray<ulong>(new ulong[] { 1, 2 }) });
        // 4 + 3 + 2 + 2 * 20 = 49. Each ulong element adds 20, so three ids would give 69, which
        // shows that elements are counted one by one rather than the array once.
        Assert.Equal(4 + 3 + 2 + 2 * 20, single.EstimateSize());
    }

    [Fact]
    public void InvalidGeometry_IsRejected()
    {
        // 15 elements instead of the 16 a 4x4 matrix needs.
        Assert.Throws<ArgumentException>(() => new Matrix44d(new double[15]));
        Assert.Throws<ArgumentException>(() => BinaryFormat.ToTypeId(BinaryFormat.Format.Invalid));
        // The transform argument is a generic complex value rather than a transform, and Piece
        // rejects it with ArgumentException.
        Assert.Throws<ArgumentException>(() => new Piece(new Primitive(new BoundingBox3d(new Point3d(0, 0, 0), new Point3d(1, 1, 1))), Length.Unit.Meters, new GenericComplexSingle("t:x-1.0.0")));
        // Assert.Throws matches the exact type, so a null piece must raise ArgumentNullException
        // itself, not merely its ArgumentException base.
        Assert.Throws<ArgumentNullException>(() => Component.Geometry(new Dictionary<string, Piece> { ["0"] = null! }));
        Assert.Throws<ArgumentException>(() => new Identifier(""));
        // A value built from a type id alone has no properties. Looking up an absent name throws
        // rather than returning null.
        Assert.Throws<KeyNotFoundException>(() => new GenericComplexSingle("t:x-1.0.0").GetProperty("missing"));
    }
}
