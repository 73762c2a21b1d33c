/*
 * Holds the tunable limits for the pool of Dynamo worker processes, filled with defaults and
 * checked through IValidatableObject. Validate reports a MaxMemory below 100 and an ExecutablePath
 * that is not an existing file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;


namespace GenerativeDesignServer.Configuration;

public class DynamoProcessSettings : IValidatableObject
{
    public static DynamoProcessSettings Default { get; } = new DynamoProcessSettings();

    public int ProcessCount { get; init; } = 6;
    /// <summary>
    /// Megabytes. The memory monitor compares this with private memory shifted right by 20 bits, so
    /// with 1500 a process at 1,600 MB counts as one violation.
    /// </summary>
    public int MaxMemory { get; init; } = 1500;

    [Required]
    public string ExecutablePath { get; init; } = "";

    public string PackagesPath { get; init; } = DefaultPackagesPath();
    public int StartPort { get; init; } = 5001;

    public int StartTimeout { get; init; } = 20000; //20sec
    public int HealthPollInterval { get; init; } = 10000; //10sec
    public int HealthRetries { get; init; } = 5;
    public int HealthTimeout { get; init; } = 5000;//5sec

    public int GraphRetries { get; init; } = 5;
    /// <summary>
    /// This is a budget separate from GraphRetries, and a job gives up once either of the two
    /// reaches zero.
    /// </summary>
    public int GraphTimeouts { get; init; } = 3;

    /// <summary>
    /// A process is stopped when its count of 500 responses since the last successful graph run is
    /// above this value, so with 3 it is the fourth one that stops it.
    /// </summary>
    public int Max500Responses { get; init; } = 3;
    public bool IncludeGraphIssues { get; init; } = false;


    private static string DefaultPackagesPath()
    {
        // Resolves under the current user's roaming application data folder.
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dynamo", "Dynamo Core");
    }

    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        if (MaxMemory < 100)
        {
            yield return new ValidationResult("memory limit is smaller than what Dynamo uses at idle", new[] { nameof(MaxMemory) });
        }
        if (!File.Exists(ExecutablePath))
        {
            yield return new ValidationResult($"can't find the DynamoWPFCli.exe file: {ExecutablePath}", new[] { nameof(ExecutablePath) });
        }
    }
}
