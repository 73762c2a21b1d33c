/*
 * Covers the converter's id and content building blocks. It checks that legacy and stable identity
 * providers derive element ids from the lineage and reject missing lineage. It checks that the
 * hash provider ignores ordering. It also checks that JsonElementComposer either references a
 * binary by its content hash without storing it, or stores it and points to it by a GUID.
 */
using System;
using System.Collections.Generic;
using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.DataTypes.Aec;
using Autodesk.AECDM.DataTypes.Aec.Geometry;
using Autodesk.AECDM.DataTypes.Data;
using Autodesk.AECDM.DataTypes.Geometry;
using Autodesk.AECDM.DataTypes.Unit;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Xunit;
using BinaryReference = Autodesk.AECDM.DataTypes.Data.BinaryReference;

namespace Autodesk.AECDM.DataConverter.Tests;

public class IdentityAndCompositionTests
{
    [Fact]
    public void IdentityProviders_DeriveIdsFromLineage()
    {
        // The legacy id is the lineage text after the last colon, an underscore, and the element
        // id in lowercase hex. For example, "urn:x:lineage:abc" with 255 gives "abc_ff".
        Assert.Equal("abc_ff", new LegacyIdentityProvider("urn:x:lineage:abc").GetElementId(255));

        var stable = new StableIdentityProvider("urn:x:lineage:abc");
        var id = stable.GetElementId(255);
        Assert.Equal(id, new StableIdentityProvider("urn:x:lineage:abc").GetElementId(255));
        Assert.NotEqual(id, new StableIdentityProvider("urn:x:lineage:xyz").GetElementId(255));
        // In the hyphenated 8-4-4-4-12 form, index 14 is the first character of the third group,
        // which holds the version.
        Assert.Equal('5', id[14]); // name-based UUID, version 5
        // The extra arguments go into the derived name, so the same element with them gets a
        // different id.
        Assert.NotEqual(id, stable.GetElementId(255, "geometry", "body"));
    }

    [Theory]
    [InlineData(null, typeof(ArgumentNullException))]
    [InlineData("", typeof(ArgumentException))]
    public void IdentityProviders_RejectMissingLineage(string lineage, Type expected)
    {
        // Record.Exception returns null when nothing is thrown, which makes IsType fail. A null
        // lineage must raise ArgumentNullException and an empty one ArgumentException, from both
        // providers.
        Assert.IsType(expected, Record.Exception(() => new StableIdentityProvider(lineage)));
        Assert.IsType(expected, Record.Exception(() => new LegacyIdentityProvider(lineage)));
    }

    [Fact]
    public void HashProvider_IgnoresPropertyOrder()
    {
        var hasher = new DefaultHashProvider();
        var a = JObject.Parse("""{"a":1,"b":{"y":[2,1],"x":"s"}}""");
        // Besides the key order at both levels, the y arrays hold 2,1 in one object and 1,2 in the
        // other. Equal hashes are still expected, so array order does not change the hash.
        var b = JObject.Parse("""{"b":{"x":"s","y":[1,2]},"a":1}""");
        Assert.Equal(hasher.GetHash(a), hasher.GetHash(b));
        Assert.NotEqual(hasher.GetHash(a), hasher.GetHash(JObject.Parse("""{"a":2}""")));
    }

    [Fact]
    public void Composer_HashModeReferencesBlobsByContentHash_NormalModeStoresThem()
    {
        // The piece holds a three-byte mesh payload in meters with no transform.
        var piece = new Piece(new BinaryData(new BinaryReference(new byte[] { 1, 2, 3 }), BinaryFormat.Format.AutodeskMesh),
            Length.Unit.Meters, Transform.Identity);
        var entity = new RevitAECDMElement(new Dictionary<string, ComplexSingleBase>
        {
            ["autodesk.aec:component.geometry-2.0.0"] = Component.Geometry(new Dictionary<string, Piece> { ["p0"] = piece }),
        }, "e1", "1");
        var composer = new JsonElementComposer(NullLogger.Instance, new RevitExportMetrics(NullLogger<RevitExportMetrics>.Instance))
        {
            ComponentComposerFactory = new JsonComponentComposerFactory(),
        };

        // In hash mode the object id is a hex content hash and nothing is written to the blob
        // store.
        var hashed = composer.Compose(entity, JsonComposition.Mode.Hash);
        Assert.Equal("039058c6f2c0cb492c533b0a4d14ef77cc0f78abccced5287d84a1a2011cfb81", (string)hashed.SelectToken("$..objectId.id"));
        Assert.Equal(0, composer.BinaryStore.GetBlobCount());

        var stored = composer.Compose(entity);
        Assert.True(Guid.TryParse((string)stored.SelectToken("$..objectId.id"), out _));
        // For the three bytes 1, 2, 3, lastByte is 2, which is the index of the final byte, not
        // its value.
        Assert.Equal(2, (int)stored.SelectToken("$..lastByte"));
        Assert.Equal(1, composer.BinaryStore.GetBlobCount());

        // An entity with no components composes to null rather than an empty JSON object.
        Assert.Null(composer.Compose(new RevitAECDMElement(new Dictionary<string, ComplexSingleBase>(), "e2", "2")));
    }
}
