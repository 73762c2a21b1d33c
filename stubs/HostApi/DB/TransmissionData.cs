// Stand-in for the CAD host's data-model API: TransmissionData, the file references stored in a model file, read and written without opening it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Kept in the stand-in's JSON model under "transmissionData": {"isTransmitted": false, "references": [{"id": 10,
    /// "type": "RevitLink", "path": "b.json", "pathType": "Relative", "status": "Loaded", "desired": {"path": ..., "pathType": ..., "load": true}}]}.
    /// </summary>
    public class TransmissionData : APIObject
    {
        private readonly Dictionary<long, ExternalFileReference> m_lastSaved = new Dictionary<long, ExternalFileReference>();
        private readonly Dictionary<long, ExternalFileReference> m_desired = new Dictionary<long, ExternalFileReference>();

        private TransmissionData()
        {
        }

        public TransmissionData(TransmissionData other)
        {
            foreach (var pair in other.m_lastSaved) m_lastSaved[pair.Key] = pair.Value;
            foreach (var pair in other.m_desired) m_desired[pair.Key] = pair.Value;
            IsTransmitted = other.IsTransmitted;
        }

        public bool IsTransmitted { get; set; }

        public ICollection<ElementId> GetAllExternalFileReferenceIds() => m_lastSaved.Keys.Select(id => new ElementId(id)).ToList();

        public ExternalFileReference GetLastSavedReferenceData(ElementId id) => m_lastSaved.TryGetValue(id.Value, out var r) ? r : null;

        public ExternalFileReference GetDesiredReferenceData(ElementId id) => m_desired.TryGetValue(id.Value, out var r) ? r : null;

        public void SetDesiredReferenceData(ElementId id, ModelPath path, PathType pathType, bool shouldLoad)
        {
            ExternalFileReference saved = GetLastSavedReferenceData(id) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "No external file reference has this id.", "id");
            m_desired[id.Value] = new ExternalFileReference(saved.ExternalFileReferenceType, path, pathType, shouldLoad ? LinkedFileStatus.Loaded : LinkedFileStatus.Unloaded);
        }

        /// <summary>The model file's data, or null when it has none.</summary>
        public static TransmissionData ReadTransmissionData(ModelPath path)
        {
            JsonNode data = Load(path)["transmissionData"];
            if (data == null) return null;
            var result = new TransmissionData { IsTransmitted = (bool?)data["isTransmitted"] ?? false };
            foreach (JsonNode node in data["references"]?.AsArray() ?? new JsonArray())
            {
                long id = (long)node["id"];
                var type = Enum.Parse<ExternalFileReferenceType>((string)node["type"]);
                result.m_lastSaved[id] = new ExternalFileReference(type, ModelPathUtils.ConvertUserVisiblePathToModelPath((string)node["path"]),
                    Enum.Parse<PathType>((string)node["pathType"] ?? "Absolute"), Enum.Parse<LinkedFileStatus>((string)node["status"] ?? "Loaded"));
                JsonNode desired = node["desired"];
                result.m_desired[id] = desired == null ? result.m_lastSaved[id] : new ExternalFileReference(type, ModelPathUtils.ConvertUserVisiblePathToModelPath((string)desired["path"]),
                    Enum.Parse<PathType>((string)desired["pathType"]), (bool)desired["load"] ? LinkedFileStatus.Loaded : LinkedFileStatus.Unloaded);
            }
            return result;
        }

        public static void WriteTransmissionData(ModelPath path, TransmissionData data)
        {
            JsonNode model = Load(path);
            var references = new JsonArray();
            foreach (var pair in data.m_lastSaved)
            {
                ExternalFileReference desired = data.m_desired[pair.Key];
                references.Add(new JsonObject
                {
                    ["id"] = pair.Key, ["type"] = pair.Value.ExternalFileReferenceType.ToString(),
                    ["path"] = ModelPathUtils.ConvertModelPathToUserVisiblePath(pair.Value.GetPath()), ["pathType"] = pair.Value.PathType.ToString(),
                    ["status"] = pair.Value.GetLinkedFileStatus().ToString(),
                    ["desired"] = new JsonObject
                    {
                        ["path"] = ModelPathUtils.ConvertModelPathToUserVisiblePath(desired.GetPath()), ["pathType"] = desired.PathType.ToString(),
                        ["load"] = desired.GetLinkedFileStatus() != LinkedFileStatus.Unloaded
                    }
                });
            }
            model["transmissionData"] = new JsonObject { ["isTransmitted"] = data.IsTransmitted, ["references"] = references };
            File.WriteAllText(ModelPathUtils.ConvertModelPathToUserVisiblePath(path), model.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
        }

        private static JsonNode Load(ModelPath path)
        {
            string file = ModelPathUtils.ConvertModelPathToUserVisiblePath(path);
            if (path.ServerPath || !File.Exists(file))
                throw new Exceptions.FileNotFoundException(new Exceptions.FunctionId(), "The model file was not found: " + file);
            return JsonNode.Parse(File.ReadAllText(file));
        }
    }
}
