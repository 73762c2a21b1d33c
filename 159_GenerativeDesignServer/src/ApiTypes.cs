/*
 * Declares the JSON shapes the server answers with: a submitted study's state and progress, that
 * study with its result table, a result's geometry, the health count and error bodies. The enum
 * properties carry StringEnumConverter, so a status is written as "Running" rather than 1, and an
 * error type as "CLOSE_HOST". Renaming an enum member therefore changes the JSON clients see.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GenerativeDesignServer;

public class SubmittedStudy
{
    [JsonProperty("id")]
    public Guid Id { get; set; }

    [JsonProperty("status")]
    [JsonConverter(typeof(StringEnumConverter))]
    public SubmittedStudyStatus Status { get; set; }

    /// <summary>Solutions done of the population, or for an optimization generations done of the maximum.</summary>
    [JsonProperty("currentGeneration")]
    public int CurrentGeneration { get; set; }

    [JsonProperty("maxGeneration")]
    public int MaxGeneration { get; set; }

    [JsonProperty("creationDatetime")]
    public DateTimeOffset CreationDatetime { get; set; }

    [JsonProperty("hasGeometry")]
    public bool HasGeometry { get; set; }

    /// <summary>
    /// The string properties start as empty text, so a new instance never writes a null name.
    /// </summary>
    [JsonProperty("studyName")]
    public string StudyName { get; set; } = "";

    [JsonProperty("studyTypeName")]
    public string StudyTypeName { get; set; } = "";

    [JsonProperty("studyMethod")]
    public string StudyMethod { get; set; } = "";
}

public class SubmittedStudyWithResult : SubmittedStudy
{
    [JsonProperty("size")]
    public long Size { get; set; }

    /// <summary>
    /// Starts as an empty table, so a study with no results still answers with empty lists.
    /// </summary>
    [JsonProperty("results")]
    public ResultsSet Results { get; set; } = new();
}

public enum SubmittedStudyStatus
{
    Queued,
    Running,
    Paused,
    Complete,
    Failed,
    Cancelled
}

/// <summary>A table of results: each row of Solutions holds the Goals' values, then the Variables'.</summary>
public class ResultsSet
{
    [JsonProperty("goals")]
    public List<string> Goals { get; set; } = [];

    [JsonProperty("variables")]
    public List<string> Variables { get; set; } = [];

    /// <summary>
    /// A constant's value may be null, unlike the other cells, which are plain strings.
    /// </summary>
    [JsonProperty("constants")]
    public Dictionary<string, string?> Constants { get; set; } = [];

    /// <summary>
    /// With Goals ["area", "cost"] and Variables ["width"], each row reads [area, cost, width], so
    /// a row's length is Goals.Count plus Variables.Count.
    /// </summary>
    [JsonProperty("solutions")]
    public List<List<string>> Solutions { get; set; } = [];

    [JsonProperty("ids")]
    public List<string> Ids { get; set; } = [];

    [JsonProperty("generations")]
    public List<int> Generations { get; set; } = [];

    [JsonProperty("isInHallOfFame")]
    public List<bool> IsInHallOfFame { get; set; } = [];
}

public class GraphResultGeometry
{
    [JsonProperty("id")]
    public Guid Id { get; set; }

    /// <summary>
    /// Starts empty, so a result without geometry answers with [] and not null.
    /// </summary>
    [JsonProperty("geometry")]
    public List<GeometryData> Geometry { get; set; } = [];
}

public class HealthStatus
{
    [JsonProperty("runningStudies")]
    public int RunningStudies { get; set; }
}

public class ErrorResponse
{
    [JsonProperty("title")]
    public string Title { get; set; } = "";

    [JsonProperty("detail")]
    public string Detail { get; set; } = "";

    [JsonProperty("type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public ErrorCode Type { get; set; }
}

/// <summary>
/// The members are written by their exact names, so these upper-case spellings are the codes
/// clients receive.
/// </summary>
public enum ErrorCode
{
    BUSY,
    CLOSE_HOST,
    NULL_DOCUMENT,
    REVIEW_INPUTS,
    SAVE_FAILED,
    UNSAVED,
    UNTRUSTED
}
