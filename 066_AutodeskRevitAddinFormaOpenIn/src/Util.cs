using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI;
using Autodesk.Revit.FCC.FormaConnected;

namespace Autodesk.Revit.Addin.FormaOpenIn
{
    /// <summary>
    /// Helpers shared by the panels, the scenario sync and the pipe server: cloud ids and paths,
    /// service addresses, representation formats and transforms.
    /// </summary>
    internal static class Util
    {
        /// <summary>True for an absolute http or https address.</summary>
        public static bool IsValidHttpUrl(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

        /// <summary>The service's address from the cloud configuration of the active region; the default when none is configured.</summary>
        public static string GetEndpointFromCloudConfig(string serviceName, string defaultEndpoint)
        {
            try
            {
                var provider = ServiceUtils.GetCloudConfigurationProvider(Application.UIApp?.Application);
                string endpoint = provider?.GetMicroAppEndpointAsync(serviceName, ServiceUtils.GetActiveRegion()).GetAwaiter().GetResult();
                return string.IsNullOrEmpty(endpoint) ? defaultEndpoint : endpoint;
            }
            catch (Exception)
            {
                return defaultEndpoint;
            }
        }

        /// <summary>The region a hub id names; empty when the id carries none (data-management hub ids do not), so the caller's region is used.</summary>
        public static string GetRegionFromHubId(string hubId)
        {
            // Regional hubs are written "b.<region>.<id>"; plain "b.<id>" hubs carry no region.
            string[] parts = (hubId ?? "").Split('.');
            return parts.Length == 3 ? parts[1].ToUpperInvariant() : string.Empty;
        }

        /// <summary>The cloud path of a model from its project id and lineage URN (whose last segment is the model GUID); null when either is not a GUID.</summary>
        public static ModelPath GetRevitCloudModelPath(string region, string projectId, string modelUrn)
        {
            string modelId = (modelUrn ?? "").Split(':').Last();
            if (!Guid.TryParse(projectId, out Guid projectGuid) || !Guid.TryParse(modelId, out Guid modelGuid))
                return null;
            return ModelPathUtils.ConvertCloudGUIDsToCloudPath(region, projectGuid, modelGuid);
        }

        /// <summary>The cloud project id of the document; a model not in the cloud has none.</summary>
        public static string GetACCProjectId(Document document)
        {
            if (!document.IsModelInCloud)
                throw new InvalidObjectException(new FunctionId(), "The model is not a cloud model.");
            return document.GetProjectId();
        }

        public static string GetACCHubId(Document document) => document.IsModelInCloud ? document.GetHubId() : string.Empty;

        /// <summary>Shows the dockable panel (or hides it).</summary>
        public static void TogglePanel(DockablePaneId paneId, bool show)
        {
            if (paneId == null || Application.UIControlApp == null)
                return;
            DockablePane pane = Application.UIControlApp.GetDockablePane(paneId);
            if (show)
                pane?.Show();
            else
                pane?.Hide();
        }

        /// <summary>The kind of a scenario model's representation, from its type id and file.</summary>
        public static RefModelFormat ParseRepresentationFormat(ScenarioRepresentation representation)
        {
            string typeId = (representation?.TypeId ?? "").ToLowerInvariant();
            string location = (representation?.Location ?? "").ToLowerInvariant();
            if (typeId.Contains("link"))
                return RefModelFormat.Ignore;
            if (typeId.Contains("parcel"))
                return RefModelFormat.Parcel;
            if (typeId.Contains("road"))
                return RefModelFormat.Road;
            if (typeId.Contains("revit") || typeId.Contains("rvt") || location.EndsWith(".rvt"))
                return RefModelFormat.RVT;
            if (typeId.Contains("mesh") || typeId.Contains("glb") || location.EndsWith(".glb"))
                return RefModelFormat.GLB;
            return RefModelFormat.Unknown;
        }

        /// <summary>
        /// The transform that places a scenario model given by its geolocation. It needs the
        /// coordinate-system library, which converts between geographic and project coordinates.
        /// </summary>
        public static Transform GetGeoLocationTransform(Document document, JsonElement geolocation, out double scale, out double scaleZ)
        {
            scale = 0;
            scaleZ = 0;
            throw new NotSupportedException("Geographic coordinates can't be converted here: the coordinate-system library is not available.");
        }

        /// <summary>From the link's own coordinates to the host's shared coordinates.</summary>
        public static Transform GetLinkInternalToSharedTransform(RevitLinkInstance link) =>
            link.Document.ActiveProjectLocation.GetTotalTransform().Inverse.Multiply(link.GetTransform());

        public static bool TransformsAreEqual(Transform first, Transform second) =>
            first != null && second != null && first.AlmostEqual(second);

        /// <summary>The rotation about Z, in radians, of the transform's X axis.</summary>
        public static double ExtractRotationAngle(Transform transform) => Math.Atan2(transform.BasisX.Y, transform.BasisX.X);

        /// <summary>Origin and axes, twelve numbers separated by commas (invariant culture).</summary>
        public static string SerializeTransform(Transform transform) =>
            string.Join(",", new[] { transform.Origin, transform.BasisX, transform.BasisY, transform.BasisZ }
                .SelectMany(v => new[] { v.X, v.Y, v.Z }).Select(d => d.ToString("R", CultureInfo.InvariantCulture)));
    }
}
