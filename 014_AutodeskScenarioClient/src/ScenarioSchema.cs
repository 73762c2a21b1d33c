/*
 * Turns a scenario-describe JSON document into typed objects: a scenario header, a list of models,
 * each model's representations, and each representation's terrain tiles with their boundary vertex
 * indices. FromJsonDocument walks the JsonElement tree by hand with TryGetProperty. A missing
 * property becomes null for strings and 0 for numbers instead of failing, but a present value of
 * the wrong kind makes the typed getters throw. Collections are assigned only when the matching
 * JSON property is an array, and otherwise stay null. Model keeps geolocation as raw JSON text and
 * reparses it each time Geolocation is read.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Autodesk.ScenarioClient;

/// <summary>
/// Tile information from the synthetic environment service.
///
/// boundaryIndicesXXXX is an array of vertex indexes of the tile that are on the boundary. If the tile is shared
/// between two scenarios, this allows determination of the shared vertices that must have their elevation values updated
/// in order to match up at the boundary.
/// Array order from top to bottom start from left top of the tile, left to right for the bottom, right to left for the top
/// </summary>
public class RepresentationTile
{
    /// <summary>
    /// FromJsonDocument sets both grid indices to 0 when they are missing, so a tile without
    /// indices cannot be told apart from the tile at grid position (0, 0).
    /// </summary>
    [JsonPropertyName("gridIndexX")]
    public int GridIndexX { get; set; }

    [JsonPropertyName("gridIndexY")]
    public int GridIndexY { get; set; }

    [JsonPropertyName("numTriangles")]
    public int NumTriangles { get; set; }

    [JsonPropertyName("numVertices")]
    public int NumVertices { get; set; }

    [JsonPropertyName("elevationOffset")]
    public double ElevationOffset { get; set; }

    /// <summary>
    /// All four boundary arrays stay null when the JSON lacks them or holds a non-array there, so
    /// callers must null-check them before matching vertices across a shared edge.
    /// </summary>
    [JsonPropertyName("boundaryIndicesTop")]
    public int[] BoundaryIndicesTop { get; set; }

    [JsonPropertyName("boundaryIndicesBottom")]
    public int[] BoundaryIndicesBottom { get; set; }

    [JsonPropertyName("boundaryIndicesLeft")]
    public int[] BoundaryIndicesLeft { get; set; }

    [JsonPropertyName("boundaryIndicesRight")]
    public int[] BoundaryIndicesRight { get; set; }

    [JsonPropertyName("location")]
    public string Location { get; set; }

    [JsonPropertyName("url")]
    public string Url { get; set; }
}

public class ScenarioSchema
{
    [JsonPropertyName("scenario")]
    public ScenarioRoot Scenario { get; set; }

    [JsonPropertyName("models")]
    public IList<Model> Models { get; set; }

    /// <summary>
    /// Parses the JSON response from a scenario describe call and populates this ScenarioSchema object
    /// </summary>
    /// <param name="root">The root element of a JSON schema describing a scenario</param>
    /// <returns>A populated ScenarioSchema object if successful, null otherwise</returns>
    public static ScenarioSchema FromJsonDocument(JsonElement root)
    {
        // An object is returned even when the root has neither "scenario" nor "models"; in that
        // case both Scenario and Models stay null.
        ScenarioSchema scenario = new ScenarioSchema();

        // The root, and a "scenario" value when present, must be JSON objects, because
        // TryGetProperty throws InvalidOperationException on any other value kind. Each field uses
        // GetString, which gives null for a JSON null and throws for a number or an object.
        if (root.TryGetProperty("scenario", out var scenarioProp))
        {
            scenario.Scenario = new ScenarioRoot
            {
                Name = scenarioProp.TryGetProperty("name", out var nameProp) ? nameProp.GetString() : null,
                Revision =
                    scenarioProp.TryGetProperty("revision", out var revProp) ? revProp.GetString() : null,
                FileUrn =
                    scenarioProp.TryGetProperty("fileUrn", out var fileUrnProp) ? fileUrnProp.GetString() : null,
                Id = scenarioProp.TryGetProperty("id", out var idProp) ? idProp.GetString() : null
            };
        }

        // Models is assigned only for an array, so a "models" value that is null or an object
        // leaves Models null rather than empty, while an empty array gives an empty list.
        if (root.TryGetProperty("models", out var modelsProp) && modelsProp.ValueKind == JsonValueKind.Array)
        {
            var modelsList = new List<Model>();
            foreach (var modelElement in modelsProp.EnumerateArray())
            {
                // Attributions uses GetRawText, so it keeps the JSON text of whatever value is
                // there; an object stays as its JSON text, and a string keeps its surrounding
                // quotes.
                var model = new Model
                {
                    Name = modelElement.TryGetProperty("name", out var modelNameProp)
                        ? modelNameProp.GetString()
                        : null,
                    ACCProjectId = modelElement.TryGetProperty("accProjectId", out var accProjectIdProp)
                        ? accProjectIdProp.GetString()
                        : null,
                    FileUrn = modelElement.TryGetProperty("fileUrn", out var modelFileUrnProp)
                        ? modelFileUrnProp.GetString()
                        : null,
                    Id = modelElement.TryGetProperty("id", out var modelIdProp) ? modelIdProp.GetString() : null,
                    Revision = modelElement.TryGetProperty("revision", out var modelRevProp)
                        ? modelRevProp.GetString()
                        : null,
                    SourceReference = modelElement.TryGetProperty("sourceReference", out var sourceRefProp)
                        ? sourceRefProp.GetString()
                        : null,
                    AuthoringEngine = modelElement.TryGetProperty("authoringEngine", out var engineProp)
                        ? engineProp.GetString()
                        : null,
                    Attributions = modelElement.TryGetProperty("attributions", out var attrProp)
                        ? attrProp.GetRawText()
                        : null,
                };
                // A literal JSON null is skipped so GeolocationJson stays null instead of holding
                // the text "null", which keeps the Geolocation getter on its empty-input branch.
                if (modelElement.TryGetProperty("geolocation", out var geoProp) &&
                    geoProp.ValueKind != JsonValueKind.Null &&
                    geoProp.ValueKind != JsonValueKind.Undefined)
                {
                    model.GeolocationJson = geoProp.GetRawText();
                }
                if (modelElement.TryGetProperty("representations", out var representationsProp) &&
                    representationsProp.ValueKind == JsonValueKind.Array)
                {
                    var representationsList = new List<Representation>();
                    foreach (var repElement in representationsProp.EnumerateArray())
                    {
                        // Property names are matched case-sensitively, so "typeid" must arrive in
                        // lowercase; a "typeId" key would leave TypeId null.
                        var representation = new Representation()
                        {
                            Name = repElement.TryGetProperty("name", out var repNameProp)
                                ? repNameProp.GetString()
                                : null,
                            Id = repElement.TryGetProperty("id", out var repIdProp) ? repIdProp.GetString() : null,

                            // Old format has jobRepresentationUrl, new format has url
                            Location = repElement.TryGetProperty("location", out var locationProp)
                                ? locationProp.GetString()
                                : null,
                            Url = repElement.TryGetProperty("url", out var urlProp)
                                ? urlProp.GetString()
                                : null,
                            TypeId = repElement.TryGetProperty("typeid", out var typeIdProp)
                                ? typeIdProp.GetString()
                                : null
                        };

                        // The fallback runs when "url" is missing, null or empty. For example, url
                        // "" with jobRepresentationUrl "j" gives Url "j", but url "" with no
                        // jobRepresentationUrl gives null, not "".
                        if (string.IsNullOrEmpty(representation.Url))
                        {
                            representation.Url = repElement.TryGetProperty("jobRepresentationUrl", out var jobProp)
                                ? jobProp.GetString()
                                : null;
                        }

                        // Parse gridOffset which is an object with x, y, z properties
                        if (repElement.TryGetProperty("gridOffset", out var gridOffsetProp))
                        {
                            // A missing axis defaults to 0. The doubles are narrowed to float, so
                            // large coordinates lose precision; for example, 16777217 becomes
                            // 16777216. A gridOffset that is present must be an object, or
                            // TryGetProperty throws.
                            var offsetX = gridOffsetProp.TryGetProperty("x", out var xProp) ? xProp.GetDouble() : 0;
                            var offsetY = gridOffsetProp.TryGetProperty("y", out var yProp) ? yProp.GetDouble() : 0;
                            var offsetZ = gridOffsetProp.TryGetProperty("z", out var zProp) ? zProp.GetDouble() : 0;
                            representation.GridOffset =
                                new System.Numerics.Vector3((float)offsetX, (float)offsetY, (float)offsetZ);
                        }

                        // Parse gridDimensions which is an object with x, y properties
                        if (repElement.TryGetProperty("gridDimensions", out var gridDimProp))
                        {
                            // The dimensions follow the same rules as the offset: a missing axis
                            // defaults to 0 and values are narrowed to float. The Z component does
                            // not exist here.
                            var dimX = gridDimProp.TryGetProperty("x", out var xProp) ? xProp.GetDouble() : 0;
                            var dimY = gridDimProp.TryGetProperty("y", out var yProp) ? yProp.GetDouble() : 0;
                            representation.GridDimensions = new System.Numerics.Vector2((float)dimX, (float)dimY);
                        }

                        // Parse tiles array
                        if (repElement.TryGetProperty("tiles", out var tilesProp) &&
                            tilesProp.ValueKind == JsonValueKind.Array)
                        {
                            // Tiles is assigned only when "tiles" is an array; otherwise the
                            // representation's Tiles is left unset.
                            var tilesList = new List<RepresentationTile>();
                            foreach (var tileElement in tilesProp.EnumerateArray())
                            {
                                // GetInt32 throws FormatException for values such as 2.5 or
                                // 3000000000 that do not fit an int, so one malformed tile aborts
                                // the whole parse; elevationOffset is read as a double instead.
                                var tile = new RepresentationTile
                                {
                                    GridIndexX = tileElement.TryGetProperty("gridIndexX", out var gridIndexXProp)
                                        ? gridIndexXProp.GetInt32()
                                        : 0,
                                    GridIndexY = tileElement.TryGetProperty("gridIndexY", out var gridIndexYProp)
                                        ? gridIndexYProp.GetInt32()
                                        : 0,
                                    NumTriangles = tileElement.TryGetProperty("numTriangles", out var numTrianglesProp)
                                        ? numTrianglesProp.GetInt32()
                                        : 0,
                                    NumVertices = tileElement.TryGetProperty("numVertices", out var numVerticesProp)
                                        ? numVerticesProp.GetInt32()
                                        : 0,
                                    ElevationOffset = tileElement.TryGetProperty("elevationOffset",
                                        out var elevationOffsetProp)
                                        ? elevationOffsetProp.GetDouble()
                                        : 0,
                                    Location = tileElement.TryGetProperty("location", out var tileLocationProp)
                                        ? tileLocationProp.GetString()
                                        : null,
                                    Url = tileElement.TryGetProperty("url", out var tileUrlProp)
                                        ? tileUrlProp.GetString()
                                        : null
                                };

                                // Each boundary edge is read on its own, so a tile can carry some
                                // edges and not others. An empty JSON array gives an empty int
                                // array, which differs from the null left by a missing edge.
                                if (tileElement.TryGetProperty("boundaryIndicesTop", out var topProp) &&
                                    topProp.ValueKind == JsonValueKind.Array)
                                {
                                    tile.BoundaryIndicesTop =
                                        (from e in topProp.EnumerateArray() select e.GetInt32()).ToArray();
                                }

                                if (tileElement.TryGetProperty("boundaryIndicesBottom", out var bottomProp) &&
                                    bottomProp.ValueKind == JsonValueKind.Array)
                                {
                                    tile.BoundaryIndicesBottom =
                                        (from e in bottomProp.EnumerateArray() select e.GetInt32()).ToArray();
                                }

                                if (tileElement.TryGetProperty("boundaryIndicesLeft", out var leftProp) &&
                                    leftProp.ValueKind == JsonValueKind.Array)
                                {
                                    tile.BoundaryIndicesLeft =
                                        (from e in leftProp.EnumerateArray() select e.GetInt32()).ToArray();
                                }

                                if (tileElement.TryGetProperty("boundaryIndicesRight", out var rightProp) &&
                                    rightProp.ValueKind == JsonValueKind.Array)
                                {
                                    tile.BoundaryIndicesRight =
                                        (from e in rightProp.EnumerateArray() select e.GetInt32()).ToArray();
                                }

                                // Tiles keep their JSON order; their grid position comes from
                                // GridIndexX and GridIndexY, not from their place in the list.
                                tilesList.Add(tile);
                            }

                            representation.Tiles = tilesList;
                        }

                        representationsList.Add(representation);
                    }

                    // Representations is assigned only when the JSON held an array, so a model
                    // without "representations" keeps a null list.
                    model.Representations = representationsList;
                }

                modelsList.Add(model);
            }

            scenario.Models = modelsList;
        }

        return scenario;
    }
}

/// <summary>
/// The JsonPropertyName attributes name the fields for System.Text.Json serialization, while
/// FromJsonDocument fills the same fields by hand using identical key names.
/// </summary>
public class Model
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    /// <summary>
    /// The Autodesk Construction Cloud project ID, without the "b." prefix
    /// </summary>
    [JsonPropertyName("accProjectId")]
    public string ACCProjectId { get; set; }

    [JsonPropertyName("fileUrn")]
    public string FileUrn { get; set; }

    [JsonPropertyName("id")]
    public string? Id { get; set; }

    [JsonPropertyName("revision")]
    public string? Revision { get; set; }

    [JsonPropertyName("sourceReference")]
    public string? SourceReference { get; set; }

    [JsonPropertyName("authoringEngine")]
    public string? AuthoringEngine { get; set; }

    /// <summary>
    /// Holds raw JSON text, not a decoded value, so consumers must parse it themselves.
    /// </summary>
    [JsonPropertyName("attributions")]
    public string Attributions { get; set; }

    /// <summary>
    /// Raw JSON holder for the geolocation object.
    /// </summary>
    [JsonIgnore]
    public string GeolocationJson { get; set; }

    /// <summary>
    /// The geolocation parsed into a JSON element, or a default element if absent or invalid.
    /// </summary>
    public JsonElement Geolocation
    {
        // The getter parses GeolocationJson again on every read, so repeated reads repeat the work
        // and return separate elements.
        get
        {
            if (string.IsNullOrEmpty(GeolocationJson))
            {
                // A default JsonElement has ValueKind Undefined, which lets callers detect absence
                // without a null check.
                return default;
            }

            try
            {
                using var doc = JsonDocument.Parse(GeolocationJson);
                // Clone is required because the using declaration disposes the document when the
                // getter returns; an uncloned RootElement would then point at released memory.
                return doc.RootElement.Clone();
            }
            catch
            {
                // Any parse failure, such as truncated text like "{", yields the same Undefined
                // element as a missing geolocation rather than an exception.
                return default;
            }
        }
    }

    /// <summary>
    /// FromJsonDocument fills this list in the same order as the JSON array.
    /// </summary>
    [JsonPropertyName("representations")]
    public IList<Representation> Representations { get; set; }
}
