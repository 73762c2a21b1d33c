/*
 * Checks the schema parser and the value validator against small in-memory schemas. Each test
 * registers type-id and JSON pairs in a repository and builds a parser over it, then inspects the
 * parsed property trees. Other tests validate single values against integer, float and enum
 * ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.Schema.SchemaRepository;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Xunit;

namespace Autodesk.AECDM.Schema.Tests;

public class SchemaTests
{
    /// <summary>
    /// Each body is wrapped as an object whose typeid is the given id, so ("a", "'properties':[]")
    /// becomes {"typeid":"a",'properties':[]}. The parser therefore has to accept single-quoted
    /// names and strings next to double-quoted ones.
    /// </summary>
    private static SchemaParser Parser(params (string TypeId, string Body)[] schemas)
    {
        var repo = new RevitSchemaRepo();
        repo.AddCustomParamSchemas(schemas.Select(s => new RevitCustomParameterSchema(s.TypeId, $"{{\"typeid\":\"{s.TypeId}\",{s.Body}}}")).ToHashSet());
        return new SchemaParser(repo);
    }

    /// <summary>
    /// A reference type whose objectId is itself a nested identifier schema with id and scope,
    /// shared by the tests that need a non-primitive property.
    /// </summary>
    private static readonly (string, string)[] Reference =
    {
        ("autodesk.data:reference-2.0.0", "'properties':[{'id':'objectId','typeid':'autodesk.data:identifier-1.0.0'},{'id':'revisionId','typeid':'String'}]"),
        ("autodesk.data:identifier-1.0.0", "'properties':[{'id':'id','typeid':'String'},{'id':'scope','typeid':'String'}]"),
    };

    [Fact]
    public void ParseSchema_MergesInheritedProperties_ExpandsNestedTypes_AndDetectsPrimitives()
    {
        var parser = Parser(Reference.Concat(new[]
        {
            ("test:wall-1.0.0", "'inherits':['test:base-1.0.0'],'properties':[{'id':'height','typeid':'Float64'},{'id':'level','typeid':'autodesk.data:reference-2.0.0'},{'id':'status','typeid':'test.enum:status-1.0.0'},{'id':'tags','typeid':'String','context':'map'}]"),
            ("test:base-1.0.0", "'properties':[{'id':'name','typeid':'String'},{'id':'height','typeid':'Int32'}]"),
            ("test.enum:status-1.0.0", "'schemaType':'enum' "),
        }).ToArray());

        var wall = parser.ParseSchema("test:wall-1.0.0");

        Assert.Equal("test:wall-1.0.0", wall.GetTypeId());
        // The wall's own properties and the base's are merged by id, so height appears once
        // although both declare it.
        Assert.Equal(new[] { "height", "level", "name", "status", "tags" }, wall.GetProperties().Keys.OrderBy(k => k));
        Assert.Equal(PrimitiveDataType.Float64, wall.GetProperty("height").PrimitiveDataType); // own property wins over the inherited one
        Assert.Equal(PrimitiveDataType.String, wall.GetProperty("name").PrimitiveDataType);
        Assert.Equal(PrimitiveDataType.Enum, wall.GetProperty("status").PrimitiveDataType);
        Assert.Equal(CONTEXT_TYPE.CONTEXT_MAP, wall.GetProperty("tags").Context);
        var level = wall.GetProperty("level");
        Assert.False(level.IsPrimitive);
        // The reference is expanded two levels deep: level holds objectId, which holds the
        // identifier's id and scope.
        Assert.Equal(new[] { "id", "scope" }, level.Properties["objectId"].Properties.Keys.OrderBy(k => k));
        // Parsing the same id again returns the same instance, and an id the repository does not
        // know yields null.
        Assert.Same(wall, parser.ParseSchema("test:wall-1.0.0"));
        Assert.Null(parser.ParseSchema("test:unknown-1.0.0"));
    }

    [Fact]
    public void ParseSchema_PrunesAReferenceValueDownToItsObjectId()
    {
        var parser = Parser(Reference.Append(("test:levelParam-1.0.0", "'properties':[{'id':'value','typeid':'autodesk.data:reference-2.0.0'}]")).ToArray());

        var value = parser.ParseSchema("test:levelParam-1.0.0").GetProperty("value");

        // Unlike level above, a reference held in a property named value keeps only objectId, and
        // that keeps only id.
        Assert.Equal("objectId", Assert.Single(value.Properties).Key);
        Assert.Equal("id", Assert.Single(value.Properties["objectId"].Properties).Key);
    }

    [Fact]
    public void ParseSchema_EndsOnASelfReferencingSchema()
    {
        var parser = Parser(("test:node-1.0.0", "'properties':[{'id':'name','typeid':'String'},{'id':'next','typeid':'test:node-1.0.0'}]"));

        // The parse runs on a worker task with a five-second wait, so endless recursion fails the
        // test instead of hanging the run.
        var parse = System.Threading.Tasks.Task.Run(() => parser.ParseSchema("test:node-1.0.0"));

        Assert.True(parse.Wait(TimeSpan.FromSeconds(5)), "parsing a self-referencing schema did not end");
        Assert.Equal(new[] { "name", "next" }, parse.Result.GetProperties().Keys.OrderBy(k => k));
    }

    [Theory]
    [InlineData(5, false)]
    [InlineData(10, true)]
    [InlineData(20, true)]
    [InlineData(21, false)]
    public void IntRange_BoundsAreInclusive(long value, bool valid)
    {
        var range = new IntRange { FromBottom = true, BottomBoundary = 10, FromTop = true, TopBoundary = 20 };
        // Both boundaries count as valid: 10 and 20 pass, while 5 and 21 fall outside.
        Assert.Equal(valid, ParammeterValueValidator.Validate(range, value).IsValid);
    }

    [Theory]
    [InlineData(10.0000000005, true)]
    [InlineData(10.1, false)]
    [InlineData(-1, true)]
    public void FloatRange_AllowsTinyOvershootAtTheTop(double value, bool valid)
    {
        var range = new FloatRange { FromTop = true, TopBoundary = 10, BottomBoundary = -5 };
        // Here a value 5e-10 above the top of 10 still passes but one 0.1 above it does not, so
        // the allowed overshoot lies between those two amounts.
        Assert.Equal(valid, ParammeterValueValidator.Validate(range, value).IsValid);
    }

    [Fact]
    public void EnumRange_RejectsUnlistedValuesAndNamesTheAllowedOnes()
    {
        var range = new EnumRange { Values = new List<EnumValue> { new() { Name = "A", Value = 1 }, new() { Name = "B", Value = 2 } } };
        Assert.True(ParammeterValueValidator.Validate(range, 2).IsValid);
        // The message lists every allowed value with its name, in the order the range holds them.
        Assert.Equal("value(3) is out of range (1 => A, 2 => B).", ParammeterValueValidator.Validate(range, 3).Message);
    }

    [Fact]
    public void Repository_ServesCustomSchemas_AndValidatesValuesWithoutARangeAsValid()
    {
        var repo = new RevitSchemaRepo();
        repo.AddCustomParamSchemas(new HashSet<RevitCustomParameterSchema> { new("lp:f4a3-3.0.0", "{}") });

        Assert.Equal("{}", repo.GetSchema("lp:f4a3-3.0.0"));
        Assert.Null(repo.GetSchema("lp:other-1.0.0"));
        // The stored schema is just {}, which has no range, so even 1e12 validates.
        Assert.True(new SchemaParser(repo).ValidateSchemaValue("lp:f4a3-3.0.0", 1e12).IsValid);
        // For this id the result is f4a3, the text after the prefix and before the version.
        Assert.Equal("f4a3", RevitCustomParameterSchema.ExtractParameterUuId("lp:f4a3-3.0.0"));
        // Schema text made only of whitespace is refused at construction.
        Assert.Throws<ArgumentException>(() => new RevitCustomParameterSchema("lp:x-1.0.0", " "));
    }
}
