// Stand-in for the cloud services' data: the configuration, hubs, projects, folders, items with versions, viewables,
// 2D transforms and positions read from a JSON file; issues, storage objects and uploads kept in memory.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace CloudServer
{
    public class CloudData
    {
        public CloudData(JsonObject root) => Root = root;

        public JsonObject Root { get; }

        /// <summary>"METHOD path" of each request answered, in order.</summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        /// <summary>Issues created, by id, as the service stores them.</summary>
        public ConcurrentDictionary<Guid, JsonObject> Issues { get; } = new ConcurrentDictionary<Guid, JsonObject>();

        /// <summary>Bytes PUT to the signed upload URLs and to the object storage, by "bucket/object".</summary>
        public ConcurrentDictionary<string, byte[]> Uploads { get; } = new ConcurrentDictionary<string, byte[]>();

        /// <summary>Objects whose upload was completed, by "bucket/object".</summary>
        public ConcurrentDictionary<string, JsonObject> Objects { get; } = new ConcurrentDictionary<string, JsonObject>();

        /// <summary>Upload keys handed out, by "bucket/object".</summary>
        public ConcurrentDictionary<string, string> UploadKeys { get; } = new ConcurrentDictionary<string, string>();

        public static CloudData Load(string path) => new CloudData(JsonNode.Parse(File.ReadAllText(path)).AsObject());

        public JsonObject Find(string collection, string id) =>
            Root[collection]?.AsArray().OfType<JsonObject>().FirstOrDefault(o => string.Equals((string)o["id"], id, StringComparison.OrdinalIgnoreCase));
    }
}
