using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.ScenarioClient;

/// <summary>
/// Response schema for getting scenarios of an RCM
/// </summary>
public class RCMScenariosSchema
{
    [JsonPropertyName("references")]
    public IList<ScenarioReference> References { get; set; }

    /// <summary>
    /// Parses the JSON response from the RCM resolve workflow API into a strongly-typed RCMScenariosSchema object
    /// </summary>
    /// <param name="root">The root JSON element</param>
    /// <param name="rcmFileUrn">The RCM file URN used as the key in the response</param>
    /// <returns>A populated RCMScenariosSchema object</returns>
    public static RCMScenariosSchema GetRCMScenariosFromResponse(JsonElement root, string rcmFileUrn)
    {
        // An absent key or a non-array value leaves this list empty, so callers get an empty
        // References list, never null.
        var references = new List<ScenarioReference>();

        // Access the array of scenario data using the RCM file urn as the key
        if (root.TryGetProperty(rcmFileUrn, out JsonElement rcmData) &&
            rcmData.ValueKind == JsonValueKind.Array)
        {
            // Each item in the array represents a scenario data item in the RCM
            foreach (var item in rcmData.EnumerateArray())
            {
                // ParseScenarioReference never returns null, so this check never skips an item;
                // every array element yields a reference.
                var scenarioReference = ParseScenarioReference(item);
                if (scenarioReference != null)
                {
                    references.Add(scenarioReference);
                }
            }
        }

        return new RCMScenariosSchema
        {
            References = references
        };
    }

    /// <summary>
    /// Parses a single scenario reference item from the JSON
    /// </summary>
    private static ScenarioReference ParseScenarioReference(JsonElement scenarioElement)
    {
        // GetString throws InvalidOperationException if the property is present but is not a
        // string or null, so a numeric id fails the whole parse.
        var id = scenarioElement.TryGetProperty("id", out var idProp)
            ? idProp.GetString()
            : null;

        var scenarioFileUrn = scenarioElement.TryGetProperty("fileUrn", out var fileUrnProp)
            ? fileUrnProp.GetString()
            : null;

        var elementGroupId = scenarioElement.TryGetProperty("elementGroupId", out var elementGroupIdProp)
            ? elementGroupIdProp.GetString()
            : null;

        // Missing fields stay null, so a reference may have only some of its three identifiers
        // set.
        return new ScenarioReference
        {
            Id = id,
            ScenarioFileUrn = scenarioFileUrn,
            ElementGroupId = elementGroupId
        };
    }
}
