/*
 * Defines the manifest types serialized with Newtonsoft.Json. A MinecartJobManifest carries a
 * version, sized chunks and binary blobs keyed by S3 object keys, analytics and additional-data
 * strings, active Forma scenario identifiers, a legacy-group flag, an FCC toggle value and
 * optional Revit build details.
 */
using Autodesk.Revit.AECDMTransmitter;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Autodesk.Revit.AECDMTransmitter
{
    using System;

    public class Chunk
    {
        public string S3ObjectKey { get; set; }

        public long Size { get; set; }
    }

    public class BinaryData
    {
        public Guid BlobId { get; set; }

        public string S3ObjectKey { get; set; }
    }

    public class FormaActiveScenarioInfo
    {
        public string ScenarioFileUrn { get; set; }
        public string ScenarioId { get; set; }
        public string ScenarioEntityId { get; set; }
    }

    public class MinecartJobManifest
    {
        public int ManifestVersion { get; set; }

        public Chunk[] Chunks { get; set; }

        public BinaryData[] AECDSBinaries { get; set; }

        public string AnalyticsInfo { get; set; }

        public string AdditionalData { get; set; }
        public FormaActiveScenarioInfo ActiveScenarioInfo { get; set; }

        public bool IsLegacyGroup { get; set; }

        /// <summary>
        /// StringEnumConverter writes the enum by its name rather than its number. Unless it is
        /// set, the value stays Unknown.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public EnableFCCOption EnableFCCOption { get; set; } = EnableFCCOption.Unknown;

        /// <summary>
        /// Additional metadata describing the Revit client build, such as version number and build information.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public RevitClientBuildInfo RevitClientBuildInfo { get; set; }
    }

    /// <summary>
    /// Represents additional metadata describing the Revit client build, such as version number and build information.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class RevitClientBuildInfo
    {
        public string RevitVersionNumber { get; set; }
        public string RevitVersionBuild { get; set; }
        public string RevitSubVersionNumber { get; set; }
        public string RevitBuildLabel { get; set; }
    }
}
