namespace Autodesk.MCP.Tools;

using System;
using System.IO;
using System.Linq;

/// <summary>
/// Shared checks of the tools: the paths the client names.
/// </summary>
internal static partial class ToolsHelper
{
    /// <summary>
    /// Returns the full path of a file the client names; throws ArgumentException for an empty
    /// path, invalid characters or a path without a file name.
    /// </summary>
    public static string SanitizeFilePath(string filePath)
    {
        if (string.IsNullOrWhiteSpace(filePath))
            throw new ArgumentException("File path cannot be empty.");
        string trimmed = filePath.Trim().Trim('"');
        if (trimmed.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            throw new ArgumentException($"File path contains invalid characters: '{filePath}'.");
        string fileName = Path.GetFileName(trimmed);
        if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            throw new ArgumentException($"File path has no valid file name: '{filePath}'.");
        return Path.GetFullPath(trimmed);
    }

    /// <summary>
    /// Returns the full path of a folder the client names; throws ArgumentException for an empty
    /// path or invalid characters.
    /// </summary>
    public static string SanitizeDirectoryPath(string directoryPath)
    {
        if (string.IsNullOrWhiteSpace(directoryPath))
            throw new ArgumentException("Directory path cannot be empty.");
        string trimmed = directoryPath.Trim().Trim('"');
        if (trimmed.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            throw new ArgumentException($"Directory path contains invalid characters: '{directoryPath}'.");
        return Path.GetFullPath(trimmed);
    }

    /// <summary>
    /// A path in the folder for the name and extension that no file has yet: "name.ext", else
    /// "name (1).ext", "name (2).ext", ... Characters a file name can't hold become '_'.
    /// </summary>
    public static string GenerateUniqueFilePath(string directoryPath, string baseName, string extension)
    {
        string name = new string((baseName ?? "").Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray()).Trim();
        if (name.Length == 0)
            name = "export";
        string ext = extension.TrimStart('.');
        string path = Path.Combine(directoryPath, $"{name}.{ext}");
        for (int i = 1; File.Exists(path); i++)
            path = Path.Combine(directoryPath, $"{name} ({i}).{ext}");
        return path;
    }

    /// <summary>
    /// Creates the folder (and its parents) unless it exists.
    /// </summary>
    public static void CreateDirectory(string directoryPath)
    {
        if (!Directory.Exists(directoryPath))
            Directory.CreateDirectory(directoryPath);
    }
}
