using System.ComponentModel.DataAnnotations;

namespace GenerativeDesignServer.Configuration;

/// <summary>The "GD" configuration section.</summary>
public class GDSettings
{
    /// <summary>The server listens on http://localhost:{Port}.</summary>
    [Range(1, 65535)]
    public int Port { get; set; }

    /// <summary>Where data.db and the lockfile refinery.lck go.</summary>
    [Required]
    public string AppDataPath { get; set; } = ".";

    /// <summary>Seconds without requests before the server stops itself; 0 never.</summary>
    public int IdlingTimeout { get; set; }

    public bool EnableShutdown { get; set; }

    public bool PurgeUnusedResults { get; set; }

    /// <summary>Jitter in percent of each variable's range for LikeThis studies that give none.</summary>
    public double LikeThisStudyDefaultJitter { get; set; } = 10;

    public DynamoProcessSettings Dynamo { get; set; } = new();
}
