/*
 * Fetches micro-app metadata from a local test server and checks how it is parsed. The fetcher
 * requests oui.json under the given address and reads the known fields. Absent fields, unknown
 * kind values and a failed request fall back to defaults. A failed fetch does not stop a later
 * fetch from asking the server again.
 */
using Autodesk.Revit.WebUI.Oui.OuiMetadata;
using VendorClients.Tests;
using Xunit;

namespace ScenarioMicroApps.Tests
{
    public class MetadataTests
    {
        [Fact]
        public void ServedMetadataIsParsedWithItsKindsAndDefaults()
        {
            using var server = new TestServer();
            server.Answer(200, "{\"specVersion\":\"1.0\",\"version\":\"2.3.1\",\"update\":{\"kind\":\"hostRestart\",\"maxPeriodBetweenChecksInMinutes\":30}," +
                "\"preferredStyle\":{\"kind\":\"dialog\",\"resizable\":false},\"queryStrings\":{\"projectId\":{\"description\":\"the project\",\"required\":true}}," +
                "\"supports\":{\"themes\":[\"light\",\"dark\"]},\"exports\":{\"own\":\"scenario\"}}");
            // The app's path is kept, and oui.json is requested beneath it.
            string address = "http://127.0.0.1:" + server.Port + "/apps/scenario";

            OuiMetadata metadata = new FormaMicroAppMetadata(address).Get();

            Assert.Equal("/apps/scenario/oui.json", Assert.Single(server.Requests).Url);
            Assert.Equal(("1.0", "2.3.1"), (metadata.SpecVersion, metadata.Version));
            Assert.Equal((OuiUpdateKind.HostRestart, 30), (metadata.Update.Kind, metadata.Update.MaxPeriodBetweenChecksInMinutes));
            // Caption is absent, so it stays null, while Resizable keeps the served false.
            Assert.Equal((OuiStyleKind.Dialog, (bool?)false, (bool?)null), (metadata.PreferredStyle.Kind, metadata.PreferredStyle.Resizable, metadata.PreferredStyle.Caption));
            Assert.True(metadata.QueryStrings["projectId"].Required);
            Assert.Equal(new[] { "light", "dark" }, metadata.Supports.Themes);
            Assert.Equal("scenario", metadata.Exports.Own);
            // Absent fields read as their defaults.
            Assert.Equal(("readme.md", ""), (metadata.Docs, metadata.Requires.Own));
            Assert.Empty(metadata.Contents);
        }

        [Theory]
        [InlineData("{\"update\":{\"kind\":\"sometimes\"},\"preferredStyle\":{\"kind\":7}}", OuiUpdateKind.Reload, OuiStyleKind.Palette)]
        [InlineData("{\"update\":{\"kind\":\"optional\"},\"preferredStyle\":{\"kind\":\"overlay\"}}", OuiUpdateKind.Optional, OuiStyleKind.Overlay)]
        public void UnknownKindsFallBackAndKnownOnesIgnoreCase(string json, OuiUpdateKind update, OuiStyleKind style)
        {
            using var server = new TestServer();
            server.Answer(200, json);

            OuiMetadata metadata = new FormaMicroAppMetadata("http://127.0.0.1:" + server.Port).Get();

            Assert.Equal((update, style), (metadata.Update.Kind, metadata.PreferredStyle.Kind));
        }

        [Fact]
        public void FailedFetchGivesDefaultsAndIsTriedAgain()
        {
            using var server = new TestServer();
            // Queues a 503 for the first request and a 200 for the second.
            server.Answer(503).Answer(200, "{\"version\":\"1\"}");
            string address = "http://127.0.0.1:" + server.Port;

            // The failed fetch gives an empty version. A fresh metadata object defaults to Reload
            // with 180 minutes between checks.
            Assert.Equal(("", OuiUpdateKind.Reload, 180), (new FormaMicroAppMetadata(address).Get().Version, new OuiMetadata().Update.Kind, new OuiMetadata().Update.MaxPeriodBetweenChecksInMinutes));
            Assert.Equal("1", new FormaMicroAppMetadata(address).Get().Version);
            // Two requests show that the second fetch went to the server even after the first one
            // failed.
            Assert.Equal(2, server.Requests.Count);
        }
    }
}
