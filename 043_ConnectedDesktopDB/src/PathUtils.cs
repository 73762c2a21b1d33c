using System.IO;

namespace ConnectedDesktopDB
{
  /// <summary>
  /// Path helpers: in-session paths use '/', local paths the platform's separator.
  /// </summary>
  internal static class PathUtils
  {
    /// <summary>
    /// The extension with its dot, lower case, e.g. ".dwg"; empty when there is none.
    /// </summary>
    internal static string GetFileExtension(string path)
    {
      return (Path.GetExtension(path) ?? string.Empty).ToLowerInvariant();
    }

    internal static string UseAltSeparators(string path)
    {
      return path.Replace('\\', '/');
    }

    internal static string UseDirectorySeparators(string path)
    {
      return path.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
    }
  }
}
