/*
 * Checks how an attribution JSON array becomes material parameters. The first item's long
 * attribution, terms address and provider address fill the company, URL and website parameters.
 * Input without a provider address, an empty array, non-JSON text and an empty string all give
 * null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Xunit;

namespace ScenarioMicroApps.Tests
{
    public class AttributionTests
    {
        [Fact]
        public void AttributionTakesTheFirstItemAndFallsBackToTheTermsUrl()
        {
            var parameters = Utilities.ConvertAttributionParameters(
                "[{\"longAttribution\":\"Map data (c) OSM\",\"termsAndConditionsUrl\":\"https://osm.example/terms\",\"providerUrl\":\"https://osm.example\"},{\"longAttribution\":\"other\"}]");

            // Only the first array item is read; the second item's text never appears.
            Assert.Equal("Map data (c) OSM", parameters[BuiltInParameter.MATERIAL_COMPANY]);
            Assert.Equal("https://osm.example/terms", parameters[BuiltInParameter.MATERIAL_URL]);
            Assert.Equal("https://osm.example", parameters[BuiltInParameter.MATERIAL_WEBSITE]);
        }

        [Theory]
        [InlineData("[{\"longAttribution\":\"Map data\",\"licenseUrl\":\"https://l.example\"}]")] // no provider address
        [InlineData("[]")]
        [InlineData("not json")]
        [InlineData("")]
        public void IncompleteOrUnreadableAttributionGivesNone(string json)
        {
            Assert.Null(Utilities.ConvertAttributionParameters(json));
        }
    }
}
