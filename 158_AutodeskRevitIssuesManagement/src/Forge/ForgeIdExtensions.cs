using System.Text.RegularExpressions;

namespace Autodesk.Revit.Issues.Management.Forge;

public static class ForgeIdExtensions
{
    /// <summary>
    /// The pattern is anchored to the start, so only a leading "b." matches and a "b." later in the
    /// ID is left alone. The 5-second timeout limits how long one match can take.
    /// </summary>
    private static readonly Regex ForgePrefixRegex = new(@"^b\.", RegexOptions.None, TimeSpan.FromSeconds(5));

    /// <summary>
    /// Strips the 'b.' Forge prefix from a project or file ID. Useful to convert the IDs from the DM API to those in ACC native endpoints.
    /// </summary>
    /// <param name="input">The project or file ID with Forge prefix.</param>
    public static string? StripForgePrefix(this string? input)
        => !string.IsNullOrEmpty(input) ? ForgePrefixRegex.Replace(input, string.Empty) : input;

    /// <summary>
    /// Ensures 'b.' Forge prefix on a project or file ID. Useful to convert the IDs from the ACC native endpoints to those in DM API.
    /// </summary>
    /// <param name="input">The project or file ID with or without Forge prefix.</param>
    public static string? EnsureForgePrefix(this string? input)
        => !string.IsNullOrEmpty(input) && !ForgePrefixRegex.IsMatch(input) ? $"b.{input}" : input;
}
