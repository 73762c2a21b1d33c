using System.IO;

namespace Autodesk.Revit.Issues.Management.Helpers;

/// <summary>
/// Abstraction of the <see cref="Path"/> members required by the plugin.
/// </summary>
public interface IPathAdapter
{
    /// <summary>
    /// File and directory parts of a path.
    /// </summary>
    string GetFileName(string path);
    string GetDirectoryName(string path);
    string Combine(params string[] paths);
}
