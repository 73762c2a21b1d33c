/*
 * Checks how the JSON serializers turn IValue trees into Newtonsoft tokens. It covers primitive
 * precision, date forms that do not depend on the current culture, and complex values. On complex
 * values, a "$typeid"/"$value" wrapper appears only where the declared type info leaves the
 * concrete type open. The test that changes the thread's CurrentCulture restores it in a finally
 * block so later tests see the original culture.
 */
using System;
using System.Collections.Generic;
using Autodesk.AECDM.DataTypes.Data;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Autodesk.AECDM.ApsJsonSerializer.Tests;

public class SerializerTests
{
    /// <summary>
    /// Formatting.None gives compact output with no whitespace, so the asserts can compare exact
    /// strings.
    /// </summary>
    private static string Json(IValue value) => new PrimitiveSerializer().Serialize(value).ToString(Formatting.None);

    [Fact]
    public void Primitives_KeepPrecisionAndDateForms()
    {
        // 9007199254740993 is 2^53 + 1, which a double cannot hold exactly, so 64-bit integers are
        // expected as strings that keep every digit; the same holds for ulong.MaxValue, while
        // doubles stay JSON numbers.
        Assert.Equal("\"9007199254740993\"", Json(new PrimitiveSingle<long>(9007199254740993)));
        Assert.Equal("\"18446744073709551615\"", Json(new PrimitiveSingle<ulong>(ulong.MaxValue)));
        Assert.Equal("2.5", Json(new PrimitiveSingle<double>(2.5)));
        // The "Date" type name makes a DateTime print as a date only, dropping its time; without
        // it, the next line expects the round-trip form with seven fractional digits and a Z for
        // UTC.
        Assert.Equal("\"2024-03-05\"", Json(new PrimitiveSingle<DateTime>("Date", new DateTime(2024, 3, 5, 13, 0, 0))));
        Assert.Equal("\"2024-03-05T13:00:00.0000000Z\"", Json(new PrimitiveSingle<DateTime>(new DateTime(2024, 3, 5, 13, 0, 0, DateTimeKind.Utc))));
        Assert.Equal("\"https://example.invalid/a\"", Json(new PrimitiveSingle<Uri>(new Uri("https://example.invalid/a"))));
        Assert.Equal("[1,2]", new PrimitiveArraySerializer().Serialize(new PrimitiveArray<int>(new[] { 1, 2 })).ToString(Formatting.None));
        // The single-value serializer refuses an array with ArgumentException, so arrays must go
        // through PrimitiveArraySerializer as on the line above.
        Assert.Throws<ArgumentException>(() => Json(new PrimitiveArray<int>(new[] { 1 })));
    }

    [Fact]
    public void Dates_AreWrittenInTheGregorianCalendar_WhateverTheCulture()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // The default calendar of th-TH is the Thai Buddhist one, whose year count is 543 ahead,
        // so the expected Gregorian year shows that the formatter does not use the culture's
        // calendar.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
        try
        {
            Assert.Equal("\"2024-03-05\"", Json(new PrimitiveSingle<DateTime>("Date", new DateTime(2024, 3, 5))));
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// Builds a complex value under the given type id with one int property named "n".
    /// </summary>
    private static GenericComplexSingle Item(string typeId, int n) =>
        new(typeId, new Dictionary<string, IValue> { ["n"] = new PrimitiveSingle<int>(n) });

    [Fact]
    public void TypeMarkers_AreWrittenOnlyWhereTheSchemaLeavesTheTypeOpen()
    {
        var oneOf = new GenericComplexMap<GenericComplexSingle>("t:item-1.0.0", new Dictionary<string, GenericComplexSingle>
        {
            ["first"] = Item("t:item-1.0.0", 1),
            ["other"] = Item("t:other-1.0.0", 2),
        });
        // With OneOf, an entry whose type is the map's declared item type ("first") is written
        // bare, while "other" needs its own wrapper to say which allowed type it is.
        oneOf.SetTypeInfo(PropertyTypeInfo.OneOf(new[] { "t:item-1.0.0", "t:other-1.0.0" }));
        var open = Item("t:open-1.0.0", 3);
        // AnyOf with only a base type cannot name the concrete type, so this value is wrapped with
        // its own type id.
        open.SetTypeInfo(PropertyTypeInfo.AnyOf("t:base-1.0.0"));
        // "concrete" has no type info set and is expected bare; the EmptyValue under "empty" is
        // expected to be left out of the output entirely.
        var root = new GenericComplexSingle("t:root-1.0.0", new Dictionary<string, IValue>
        {
            ["concrete"] = Item("t:item-1.0.0", 0),
            ["open"] = open,
            ["map"] = oneOf,
            ["empty"] = new EmptyValue(),
        });

        var json = ComponentSerializer.Serialize(root, null).ToString(Formatting.None);

        // The map's own wrapper gets the type id "map<" + item type + ">".
        Assert.Equal("""{"$typeid":"t:root-1.0.0","$value":{"concrete":{"n":0},"open":{"$typeid":"t:open-1.0.0","$value":{"n":3}},"map":{"$typeid":"map<t:item-1.0.0>","$value":{"first":{"n":1},"other":{"$typeid":"t:other-1.0.0","$value":{"n":2}}}}}}""", json);
        // A complex value with no properties is expected to be written with "$value" set to null.
        Assert.Equal("""{"$typeid":"t:empty-1.0.0","$value":null}""", ComponentSerializer.Serialize(new GenericComplexSingle("t:empty-1.0.0"), null).ToString(Formatting.None));
    }

    [Fact]
    public void PrimitiveMapProperty_IsWrittenAsAMap()
    {
        var root = new GenericComplexSingle("t:root-1.0.0", new Dictionary<string, IValue>
        {
            ["sizes"] = new PrimitiveMap<int>(new Dictionary<string, int> { ["a"] = 1, ["b"] = 2 }),
        });

        var json = ComponentSerializer.Serialize(root, null);

        // The primitive map keeps its keys as JSON property names with number values under the
        // property's own "$value".
        Assert.Equal("""{"a":1,"b":2}""", json["$value"]!["sizes"]!["$value"]!.ToString(Formatting.None));
    }

    [Fact]
    public void InvalidInputs_AreRejected()
    {
        var open = Item("t:open-1.0.0", 1);
        open.SetTypeInfo(PropertyTypeInfo.AnyOf("t:base-1.0.0"));
        var map = new GenericComplexMap<GenericComplexSingle>("t:open-1.0.0", new Dictionary<string, GenericComplexSingle> { ["a"] = open });
        map.SetTypeInfo(PropertyTypeInfo.AnyOf("t:base-1.0.0"));
        var holder = new GenericComplexSingle("t:holder-1.0.0", new Dictionary<string, IValue> { ["map"] = map });

        // A map whose own type info is AnyOf, holding an open entry, is expected to be refused
        // with ArgumentException.
        Assert.Throws<ArgumentException>(() => ComponentSerializer.Serialize(holder, null));
        // The complex values above serialize with a null second argument, but a binary reference
        // is expected to throw ArgumentNullException with it.
        Assert.Throws<ArgumentNullException>(() => ComponentSerializer.Serialize(new BinaryReference(new byte[] { 1 }), null));
        // ComplexMapSerializer given a single complex value rather than a map is expected to throw
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => new ComplexMapSerializer(ComplexValueSerializer.InfoObjectScope.None, null).Serialize(holder));
    }
}
