/*
 * Runs the Revit data converter end to end on a model opened from data/tower.json.
 * ParameterUtilProxy gets the custom schemas and a type-id mapping. The pipeline is built in Revit
 * context mode. RevitElementProducer traverses the exported elements and JsonElementComposer turns
 * each one into JSON, which the test then queries for the wall's id, scope and fire rating. A
 * second test reads the special built-in parameter schema table for several host major versions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AECDM;
using Autodesk.AECDM.DataConverter;
using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.Revit.RevitAPIProxy;
using Autodesk.AECDM.Schema.SchemaRepository;
using Autodesk.Revit.ApplicationServices;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Tests;

public class PayloadTests(ITestOutputHelper output)
{
    private const string Lineage = "urn:adsk.wipprod:dm.lineage:Tower01";

    /// <summary>
    /// Wraps the property list in a schema JSON object whose typeid repeats typeId; the doubled
    /// braces in the interpolated string become literal braces.
    /// </summary>
    private static RevitCustomParameterSchema Schema(string typeId, string properties) =>
        new(typeId, $"{{\"typeid\":\"{typeId}\",\"properties\":[{properties}]}}");

    [Fact]
    public void ModelFileElementsBecomePayloadElements()
    {
        var document = new Application().OpenDocumentFile(Path.Combine(System.AppContext.BaseDirectory, "data", "tower.json"));
        // Property fragment shared by both map schemas: a map whose values may be any
        // autodesk.parameter:parameter-1.0.0.
        const string anyParameterMap = "\"context\":\"map\",\"anyOf\":[{\"typeid\":\"autodesk.parameter:parameter-1.0.0\"}]";
        var parameterUtil = new ParameterUtilProxy(document, new HashSet<RevitCustomParameterSchema>
        {
            Schema("autodesk.aec:component.propertyGroup-2.0.0", $"{{\"id\":\"properties\",{anyParameterMap}}}"),
            Schema("autodesk.aec:component.alternateIdentifiers-1.0.0", $"{{\"id\":\"identifiers\",{anyParameterMap}}}"),
            Schema("autodesk.revit.parameter:revitElementId-2.0.0", "{\"id\":\"id\",\"typeid\":\"String\"},{\"id\":\"scope\",\"typeid\":\"String\"}"),
            Schema("parameters.fire:fireRating-1.0.0", "{\"id\":\"value\",\"typeid\":\"String\"}"),
        });
        // Maps the model's local Fire_Rating type id to the registered fire-rating schema; the
        // wall's fireRating $typeid asserted below comes from this entry.
        parameterUtil.TypeIdInRevitToASRTypeId["revit.local.Fire_Rating-1.0.0"] = "parameters.fire:fireRating-1.0.0";
        var revitProxy = new RevitProxy(document);
        var metrics = new RevitExportMetrics(NullLogger<RevitExportMetrics>.Instance);
        // The provider is built from the same lineage the assertion later uses, so both sides
        // derive the same element id for element 10.
        var context = new RevitContext(Lineage, "user", new StableIdentityProvider(Lineage), metrics, new DependencyCollector(revitProxy), revitProxy);

        using var pipeline = new AECDataConverterPipelineBuilder(NullLogger<AECDataConverterPipelineBuilder>.Instance)
            .RunInRevitContextMode(new RevitSchemaRepo(), context, parameterUtil)
            .WithRevitElementProducersAndComposers(ComponentFilter.CreateAllowAll(), EntityProviderFilter.CreateAllowAll())
            .Build();
        var composer = pipeline.GetComposer<JsonElementComposer>();
        // Each exported element goes through the producer and then the composer; ToList runs this
        // lazy chain once, so Count and the later searches reuse the same JSON objects.
        var payload = pipeline.GetProducer<RevitElementProducer>().Traverse(revitProxy.GetExportedElements(false)).Select(composer.Compose).ToList();

        foreach (var element in payload) output.WriteLine(element.ToString());
        Assert.Equal(2, payload.Count);
        // JSONPath $.. searches at any depth, so the wall is found by its revitElementId value
        // wherever the composer nests it.
        var wall = payload.Single(e => (string)e.SelectToken("$..revitElementId.$value.id") == "10");
        Assert.Equal(new StableIdentityProvider(Lineage).GetElementId(10), (string)wall["elementIds"][0]);
        Assert.Equal("Tower01", (string)wall.SelectToken("$..revitElementId.$value.scope"));
        Assert.Equal("2 hr", (string)wall.SelectToken("$..properties.$value.fireRating.$value.value"));
        Assert.Equal("parameters.fire:fireRating-1.0.0", (string)wall.SelectToken("$..properties.$value.fireRating.$typeid"));
    }

    /// <summary>
    /// Majors 26 and 28 both map dimLabel to version 4.0.1, while major 29 yields no entry, so the
    /// table depends on the host version passed in.
    /// </summary>
    [Theory]
    [InlineData(26, "autodesk.revit.parameter:dimLabel-4.0.1")]
    [InlineData(28, "autodesk.revit.parameter:dimLabel-4.0.1")]
    [InlineData(29, null)]
    public void SpecialBuiltInSchemaTableFollowsTheHostVersion(int major, string expected)
    {
        var parameterUtil = new ParameterUtilProxy(new Autodesk.Revit.DB.Document(), new HashSet<RevitCustomParameterSchema>());

        var map = parameterUtil.GetSpecialBuiltInParameterSchemaV2(new System.Version(major, 0));

        // A missing key becomes null, so the major-29 case compares against the null expectation.
        Assert.Equal(expected, map.TryGetValue("autodesk.revit.parameter:dimLabel", out var id) ? id : null);
    }
}
