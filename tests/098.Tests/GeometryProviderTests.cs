using System.Linq;
using Autodesk.AECDM.Tests;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Autodesk.AECDMGeometry.ComponentProviders.Tests;

public class GeometryProviderTests(ITestOutputHelper output)
{
    [Fact]
    public void WallAndBenchGetTheirAxisAndOriginPointInThePayload()
    {
        // The bench's body is one triangle.
        var payload = Payload.Convert("site.json", document => document.GetElement(new ElementId(30L)).AddGeometry(
                new Mesh(new[] { new XYZ(0, 0, 0), new XYZ(1, 0, 0), new XYZ(0, 1, 0) }, new[] { 0, 1, 2 })),
            "autodesk.aec:component.representation.axis-1.0.0", "autodesk.aec:originPoint-1.0.0",
            "autodesk.aec:component.representation.body-1.0.0");

        foreach (var element in payload) output.WriteLine(element.ToString());
        JToken Components(int index) => payload[index].SelectToken("data.components.apsJson.$value");
        // The wall runs 10 ft along x: its axis line and its origin are in metres.
        Assert.Equal(3.048, (double)Components(0).SelectToken("['representation.axis'].$value.curve.$value.range.high"), 9);
        Assert.Equal("autodesk.aec:originPoint-1.0.0", (string)Components(0).SelectToken("originPoint.$typeid"));
        // The bench stands at (5, 2, 0) ft and has no location line.
        Assert.Null(Components(1).SelectToken("['representation.axis']"));
        Assert.Equal(1.524, (double)Components(1).SelectToken("originPoint.$value.origin.x"), 9);
        // Its body refers to a geometry element of its own that holds the mesh as binary data.
        var geometry = payload.Single(e => e.SelectToken("data.components.apsJson.$value.geometry") != null);
        Assert.Equal((string)geometry["elementIds"][0], (string)Components(1).SelectToken("['representation.body'].$value.formats.mixed.objectId.id"));
        Assert.Equal("autodesk.data.format:autodeskMesh-1.0.0", (string)geometry.SelectToken("$..pieces.mesh.geometry.$value.format.$typeid"));
    }
}
