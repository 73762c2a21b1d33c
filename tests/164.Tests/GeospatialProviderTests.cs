/*
 * Checks that converting site.json with the geolocation and control point class ids gives one
 * element, and that its survey point carries a control point with converted coordinates. Also pins
 * the exact geospatial component type id strings.
 */
using System.Linq;
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.Tests;
using Xunit;
using Xunit.Abstractions;

namespace Autodesk.AECDM.ComponentProviders.Tests;

public class GeospatialProviderTests(ITestOutputHelper output)
{
    [Fact]
    public void SurveyPointGetsItsControlPointInThePayload()
    {
        var payload = Payload.Convert("site.json", null, ClassID.GeolocationInfo, ClassID.ControlPoint);

        // Writes every converted element to the test output so a failing assertion can be read
        // against the payload.
        foreach (var element in payload) output.WriteLine(element.ToString());
        // The project base point is not shared: it gets no control point.
        var surveyPoint = payload.Single().SelectToken("data.components.apsJson.$value.controlPoint");
        Assert.Equal(ClassID.ControlPoint, (string)surveyPoint["$typeid"]);
        // The expected x is 100 scaled by 0.3048, the number of metres in a foot, giving 30.48. It
        // is compared to 9 decimal places, and y follows the same rule (200 becomes 60.96).
        Assert.Equal(100 * 0.3048, (double)surveyPoint.SelectToken("$value.coordinates.x"), 9);
        Assert.Equal(200 * 0.3048, (double)surveyPoint.SelectToken("$value.coordinates.y"), 9);
    }

    [Fact]
    public void ClassIdsAreTheGeospatialComponentTypeIds()
    {
        Assert.Equal("autodesk.aec.geospatial:component.geolocationInfo-2.0.0", ClassID.GeolocationInfo);
        Assert.Equal("autodesk.aec.geospatial:component.controlPoint-2.0.0", ClassID.ControlPoint);
    }
}
