using System.Text.Json;

namespace Autodesk.Revit.FCC.FormaConnected;

/// <summary>
/// Scenario model as received, with its list of representations.
/// </summary>
public sealed class ScenarioModel
{
    public string Name { get; set; }
    public string ProjectId { get; set; }
    public string FileUrn { get; set; }
    public string Id { get; set; }
    public string Revision { get; set; }
    public string SourceReference { get; set; }
    public string AuthoringEngine { get; set; }
    public string Attributions { get; set; }
    /// <summary>
    /// Geolocation is kept as raw JSON. A JsonElement is only valid while its JsonDocument is
    /// alive, unless it was cloned.
    /// </summary>
    public JsonElement Geolocation { get; set; }
    public IList<ScenarioRepresentation> Representations { get; set; }
}

/// <summary>
/// A scenario groups models under an id, revision and file URN.
/// </summary>
public sealed class Scenario
{
    public string Name { get; set; }
    public string Revision { get; set; }
    public string Id { get; set; }
    public string FileUrn { get; set; }
    public IList<ScenarioModel> Models { get; set; }
}

/// <summary>
/// Full identity of a scenario including hub, project, folder and version.
/// </summary>
public sealed class ScenarioBasicInfo
{
    public string ScenarioId { get; set; }
    public string ScenarioFileUrn { get; set; }
    public string HubId { get; set; }
    public string ProjectId { get; set; }
    public string ScenarioFolderUrn { get; set; }
    public string ScenarioVersionUrn { get; set; }

    /// <summary>
    /// Equals is overloaded here, not overridden. Object.Equals, GetHashCode and == still use
    /// reference equality, so dictionaries and sets will not use this comparison.
    /// </summary>
    public bool Equals(ScenarioBasicInfo another)
    {
        if(another == null) 
            return false;
        // All six fields must match with ordinal string equality; two nulls compare equal.
        return 
            ScenarioId == another.ScenarioId &&
            ScenarioFileUrn == another.ScenarioFileUrn &&
            HubId == another.HubId &&
            ProjectId == another.ProjectId &&
            ScenarioFolderUrn == another.ScenarioFolderUrn &&
            ScenarioVersionUrn == another.ScenarioVersionUrn;
    }
}

/// <summary>
/// Identifies a scenario by id and file URN, without the hub/project/folder/version context
/// carried by <see cref="ScenarioBasicInfo"/> — useful when you need to reference a scenario
/// without already having its full basic info.
/// </summary>
public sealed class ScenarioReferenceInfo
{
    /// <summary>
    /// Id of the scenario.
    /// </summary>
    public string ScenarioId { get; set; }

    /// <summary>
    /// File URN of the scenario.
    /// </summary>
    public string ScenarioFileUrn { get; set; }
}

/// <summary>
/// Parsed content of a scenario representation's <c>data</c> file. Either
/// <see cref="IsBytes"/>/<see cref="Bytes"/> or <see cref="IsString"/>/<see cref="String"/> is
/// populated, depending on what the download URL returned.
/// </summary>
public class RepresentationContent
{
    /// <summary>
    /// Raw bytes of the representation file, if the download returned binary content;
    /// otherwise <c>null</c>.
    /// </summary>
    public byte[] Bytes { get; }

    /// <summary>
    /// Text content of the representation file, if the download returned a string; otherwise
    /// <c>null</c>.
    /// </summary>
    public string String { get; }

    /// <summary>
    /// Creates a content holder from raw bytes.
    /// </summary>
    public RepresentationContent(byte[] bytes)
    {
        // Only one constructor runs, so exactly one of Bytes or String is set. Passing null leaves
        // both unset.
        this.Bytes = bytes;
    }

    /// <summary>
    /// Creates a content holder from text.
    /// </summary>
    public RepresentationContent(string str)
    {
        this.String = str;
    }

    /// <summary>
    /// True when this content is binary (<see cref="Bytes"/>).
    /// </summary>
    public bool IsBytes => Bytes != null;

    /// <summary>
    /// True when this content is text (<see cref="String"/>).
    /// </summary>
    public bool IsString => String != null;

    /// <summary>
    /// Writes this content to <paramref name="strOutputPath"/> (creating parent directories as needed).
    /// No-op if the path is null/empty or the content is neither <see cref="IsBytes"/> nor
    /// <see cref="IsString"/>. I/O errors are swallowed so callers don't have to wrap each call.
    /// </summary>
    public void WriteToFile(string strOutputPath)
    {
        // If the content is both unset, nothing is written.
        if (string.IsNullOrEmpty(strOutputPath) || (!IsBytes && !IsString))
            return;
        try
        {
            // A bare file name has no directory part, so creation is skipped and the file is
            // written relative to the current directory.
            var dir = System.IO.Path.GetDirectoryName(strOutputPath);
            if (!string.IsNullOrEmpty(dir))
                System.IO.Directory.CreateDirectory(dir);
            // Bytes takes precedence when present.
            if (IsBytes)
                System.IO.File.WriteAllBytes(strOutputPath, Bytes);
            else
                System.IO.File.WriteAllText(strOutputPath, String);
        }
        catch
        {
        }
    }
}
