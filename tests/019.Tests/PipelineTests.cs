/*
 * Runs the whole converter pipeline in Revit context mode over the fakes. The pipeline is built
 * from a schema set, a context with legacy identity and the axis provider. The test traverses one
 * wall with three parameters, composes its JSON, and compares it to Expected. It then checks how
 * many parameters the shared metrics counted as exported and skipped. Schema writes each schema as
 * a small JSON document, and the type-id map links the local fire rating to its registered schema.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Schema.SchemaRepository;
using Autodesk.AECDM.DataConverter.Composer;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Autodesk.AECDM.DataConverter.Tests;

public class PipelineTests(ITestOutputHelper output)
{
    private const string Lineage = "urn:adsk.wipprod:dm.lineage:abc";

    /// <summary>
    /// The properties text is pasted inside the brackets. An empty string gives an empty property
    /// list, as the category schema uses.
    /// </summary>
    private static RevitCustomParameterSchema Schema(string typeId, string properties) =>
        new(typeId, $"{{\"typeid\":\"{typeId}\",\"properties\":[{properties}]}}");

    [Fact]
    public void WallWithParametersAndAxis_IsTraversedConvertedAndSerialized()
    {
        // Describes a map property whose values may be any parameter-1.0.0 object. Both the
        // propertyGroup and alternateIdentifiers containers use it.
        const string anyParameterMap = "\"context\":\"map\",\"anyOf\":[{\"typeid\":\"autodesk.parameter:parameter-1.0.0\"}]";
        var paramUtil = new FakeParameterUtil(new HashSet<RevitCustomParameterSchema>
        {
            Schema("autodesk.aec:component.propertyGroup-2.0.0", $"{{\"id\":\"properties\",{anyParameterMap}}}"),
            Schema("autodesk.aec:component.alternateIdentifiers-1.0.0", $"{{\"id\":\"identifiers\",{anyParameterMap}}}"),
            Schema("autodesk.revit.parameter:revitElementId-2.0.0", "{\"id\":\"id\",\"typeid\":\"String\"},{\"id\":\"scope\",\"typeid\":\"String\"}"),
            Schema("autodesk.revit.parameter:parameter.elemName-2.0.0", "{\"id\":\"value\",\"typeid\":\"String\"}"),
            Schema("autodesk.revit.parameter:parameter.category-2.0.1", ""),
            Schema("autodesk.revit.parameter:wallUserHeightParam-2.0.0", "{\"id\":\"value\",\"typeid\":\"Float64\"}"),
            Schema("parameters.fire:fireRating-1.0.0", "{\"id\":\"value\",\"typeid\":\"String\"}"),
        });
        // The local fire rating's type id is mapped to the registered schema id, so it is exported
        // under "parameters.fire:fireRating-1.0.0". The shared parameter gets no mapping.
        paramUtil.TypeIdInRevitToASRTypeId["revit.local:fireRating-1.0.0"] = "parameters.fire:fireRating-1.0.0";
        var metrics = new RevitExportMetrics(NullLogger<RevitExportMetrics>.Instance);
        var host = new FakeRevitProxy();
        // The legacy provider turns the wall's id 42 into "abc_2a" under this lineage.
        var context = new RevitContext(Lineage, "user", new LegacyIdentityProvider(Lineage), metrics, new DependencyCollector(host), host);

        // using disposes the pipeline after the test. Allow-all filters keep every component and
        // entity provider in play.
        using var pipeline = new AECDataConverterPipelineBuilder(NullLogger<AECDataConverterPipelineBuilder>.Instance)
            .RunInRevitContextMode(new RevitSchemaRepo(), context, paramUtil)
            .WithComponentProvider<IElementProxy>(new AxisProvider())
            .WithRevitElementProducersAndComposers(ComponentFilter.CreateAllowAll(), EntityProviderFilter.CreateAllowAll())
            .Build();
        var wall = new FakeElement(42, "Generic - 200mm",
            new FakeParameter("autodesk.revit.parameter:wallUserHeightParam-1.0.0", ParameterType.BuiltIn, 10.0),
            new FakeParameter("revit.local:fireRating-1.0.0", ParameterType.Local, "2 hr"),
            new FakeParameter("revit.shared:notRegistered-1.0.0", ParameterType.Shared, "x"));

        var composer = pipeline.GetComposer<JsonElementComposer>();
        // Single requires that traversing the one wall yields exactly one composed document.
        var json = pipeline.GetProducer<RevitElementProducer>().Traverse(new[] { wall }).Select(composer.Compose).Single();

        output.WriteLine(json.ToString());
        // The full JSON is also the failure message, so a mismatch shows the actual output.
        Assert.True(JToken.DeepEquals(JObject.Parse(Expected), json), json.ToString());
        // Exported: elemName, category, height, fire rating, element id. Skipped: three special
        // parameters without a schema and the shared parameter that was never registered.
        Assert.Equal(5, metrics.ExportedParameterCount);
        Assert.Equal(4, metrics.SkippedParameterCount);
    }

    /// <summary>
    /// The axis comes straight from AxisProvider. Only the mapped and schema-backed parameters
    /// appear in propertyGroup, and notRegistered is absent. revitElementId holds the wall id "42"
    /// with scope "abc", the lineage text after its last colon.
    /// </summary>
    private const string Expected = """
        {
          "elementIds": [ "abc_2a" ],
          "data": {
            "typeId": "autodesk.aec:element-1.0.0",
            "components": { "apsJson": { "$APS.JSON": "1.0.0", "$typeid": "map<>", "$value": {
              "representation.axis": { "$typeid": "autodesk.aec:component.representation.axis-1.0.0", "$value": {
                "curve": { "$typeid": "autodesk.geometry.curve:line-2.0.0", "$value": {
                  "range": { "low": 0.0, "high": 5.0, "type": 1 },
                  "position": { "x": 1.0, "y": 2.0, "z": 0.0 },
                  "direction": { "x": 1.0, "y": 0.0, "z": 0.0 } } } } },
              "propertyGroup": { "$typeid": "autodesk.aec:component.propertyGroup-2.0.0", "$value": {
                "properties": { "$typeid": "map<autodesk.parameter:parameter-1.0.0>", "$value": {
                  "elemName": { "$typeid": "autodesk.revit.parameter:parameter.elemName-2.0.0", "$value": { "value": "Generic - 200mm" } },
                  "category": { "$typeid": "autodesk.revit.parameter:parameter.category-2.0.1", "$value": {
                    "data": { "value": { "$typeid": "autodesk.revit.category.family:walls-2.0.0", "$value": {} } } } },
                  "wallUserHeightParam": { "$typeid": "autodesk.revit.parameter:wallUserHeightParam-2.0.0", "$value": { "value": 3.048 } },
                  "fireRating": { "$typeid": "parameters.fire:fireRating-1.0.0", "$value": { "value": "2 hr" } } } } } },
              "alternateIdentifiers": { "$typeid": "autodesk.aec:component.alternateIdentifiers-1.0.0", "$value": {
                "identifiers": { "$typeid": "map<autodesk.parameter:parameter-1.0.0>", "$value": {
                  "revitElementId": { "$typeid": "autodesk.revit.parameter:revitElementId-2.0.0", "$value": { "id": "42", "scope": "abc" } } } } } }
            } } }
          }
        }
        """;
}
