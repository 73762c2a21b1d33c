using System.IO;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.SystemAdapters;

/// <summary>
/// Abstraction of the <see cref="Path"/> members required by the plugin.
/// </summary>
internal interface IPathAdapter
{
    /// <summary>
    /// Resolves a path to an absolute one.
    /// </summary>
    string GetFullPath(string path);
    string Combine(params string[] paths);
}
