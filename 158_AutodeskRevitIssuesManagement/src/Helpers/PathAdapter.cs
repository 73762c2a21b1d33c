/*
 * Path helpers behind an interface. GetFileName and GetDirectoryName delegate straight to
 * System.IO.Path.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Autodesk.Revit.Issues.Management.Helpers;

[ExcludeFromCodeCoverage]
public class PathAdapter : IPathAdapter
{
    public string GetFileName(string path)
    {
        return Path.GetFileName(path);
    }

    public string GetDirectoryName(string path)
    {
        return Path.GetDirectoryName(path);
    }

    /// <summary>
    /// Path.Combine drops every earlier segment when a later one is rooted. For example, ("C:\a",
    /// "\b") would give "\b". Leading separators are trimmed from later segments so the result is
    /// "C:\a\b". The caller's array is modified in place, and the first segment is left intact.
    /// </summary>
    public string Combine(params string[] paths)
    {
        if (paths == null)
        {
            return string.Empty;
        }

        for (int i = 0; i < paths.Length; i++)
        {
            if (i != 0 && Path.IsPathRooted(paths[i]))
            {
                paths[i] = paths[i].TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
        }
        return Path.Combine(paths);
    }
}
