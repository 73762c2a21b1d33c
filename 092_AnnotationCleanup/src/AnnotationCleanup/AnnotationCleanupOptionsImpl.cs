/*
 * Loads the add-in's settings from a JSON file beside the assembly, using Newtonsoft.Json with the
 * JsonProperty names as keys. Parse returns default values when the file is absent, the
 * deserialized object when it is present, and null when reading or parsing throws. Callers can
 * therefore tell a failure apart from an empty configuration.
 */
namespace AnnotationCleanup;

using Newtonsoft.Json;
using System.IO;
using System;
using System.Collections.Generic;

class AnnotationCleanupOptionsImpl
{
    [JsonProperty(PropertyName = "ppiOnSheet")] public int PpiOnSheet { get; set; } = 166;
    [JsonProperty(PropertyName = "zoomedPixelLength")] public int ZoomedPixelLength { get; set; } = 448;
    [JsonProperty(PropertyName = "basedirPath")] public string BasedirPath { get; set; } = "";
    [JsonProperty(PropertyName = "pythonPath")] public string PythonPath { get; set; } = "";
    [JsonProperty(PropertyName = "categoryIdsToCleanup")] public IList<string> CategoryIdsToCleanup { get; set; } = new List<string>();
    [JsonProperty(PropertyName = "categoryIdsToNotCleanup")] public IList<string> CategoryIdsToNotCleanup { get; set; } = new List<string>();
    [JsonProperty(PropertyName = "categoryIdsToIgnoreForOverlap")] public IList<string> CategoryIdsToIgnoreForOverlap { get; set; } = new List<string>();
    /// <summary>
    /// These last four are public fields rather than properties, and Newtonsoft still fills them
    /// through their JsonProperty names.
    /// </summary>
    [JsonProperty(PropertyName = "ignoreSurfacePatterns")] public bool IgnoreSurfacePatterns = false;
    [JsonProperty(PropertyName = "ignoreCutPatterns")] public bool IgnoreCutPatterns = false;
    [JsonProperty(PropertyName = "referenceViewName")] public string ReferenceViewName = "";
    [JsonProperty(PropertyName = "ignoreHalftones")] public bool IgnoreHalftones = false;

    internal static AnnotationCleanupOptionsImpl? Parse()
    {
        try
        {
            string jsonFilePath = $"{AnnotationCleanupApplication.GetAssemblyDirectory()}\\annotations-cleanup-options.json";
            // A missing file is not an error: every member keeps its initializer default.
            if (!File.Exists(jsonFilePath))
                return new AnnotationCleanupOptionsImpl();
            string jsonString = File.ReadAllText(jsonFilePath);
            // Keys absent from the JSON keep their initializer defaults, while a file holding only
            // JSON null makes this return null.
            AnnotationCleanupOptionsImpl? deserializedObj = JsonConvert.DeserializeObject<AnnotationCleanupOptionsImpl>(jsonString);
            return deserializedObj;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Exception happens when parsing the json file: " + ex?.ToString());
            return null;
        }
    }
}
