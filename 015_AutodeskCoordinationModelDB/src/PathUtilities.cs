using Autodesk.Revit.DB;
using System;
using System.IO;

namespace Autodesk.CoordinationModelDB
{
  public class PathUtilities
  {
    public static string MakeRelativePathToDocument(Document document, string absolutePath)
    {
      if (String.IsNullOrEmpty(absolutePath))
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CoordinationModel MakeRelativePathToDocument failed because absolutePath is null or empty.");
        return absolutePath;
      }

      // A path that is already relative is returned unchanged, without logging.
      if (!Path.IsPathRooted(absolutePath))
      {
        return absolutePath;
      }

      if (null == document)
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CoordinationModel MakeRelativePathToDocument failed because document is null.");
        return absolutePath;
      }

      if (String.IsNullOrEmpty(document.PathName))
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CoordinationModel MakeRelativePathToDocument failed because document.PathName is null (document not yet saved?).");
        return absolutePath;
      }

      // Only same-root paths can be expressed relative to each other; otherwise the absolute path
      // is kept.
      if (Path.GetPathRoot(absolutePath) == Path.GetPathRoot(document.PathName))
      {
        // Make the path relative to the fullpath, removing the common elements
        var absoluteUri = new Uri(absolutePath);
        var documentUri = new Uri(document.PathName);
        // Relative to the document file, not to its folder; the Uri rules resolve against the
        // document's directory, e.g. "C:/p/doc.rvt" and "C:/p/m/a.nwd" give "m\a.nwd".
        var relativeUri =
          documentUri.MakeRelativeUri(absoluteUri);
        //unescape any Unicode characters
        var slash = Path.DirectorySeparatorChar;
        // Unescaping restores characters that the Uri form had percent-encoded, such as spaces.
        var relativePath = Uri.UnescapeDataString(relativeUri.ToString());
        if (absoluteUri.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase))
        {
          //absoluteUri is a file:// uri so convert dir separators back to Windows format
          // See https://learn.microsoft.com/en-us/dotnet/standard/io/file-path-formats
          // "Do not use Uri.LocalPath to convert a Uri to a file path, especially for passing the path to Win32 methods.
          // Because Uri.LocalPath unescapes the URI before it is returned (for example, "%20" is converted to a space character),
          // using Uri.LocalPath may result in an invalid path string."
          // Note: string.Replace() returns a string and does not alter strings because strings are immutable in C#.
          relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, slash);
        }
        // else, the path is likely using some other Uri scheme, so retain the original Uri backward slashes.

        return relativePath;
      }

      CoordinationModelDBApplication.WriteJournalComment(
        "CoordinationModel MakeRelativePathToDocument failed because absolutePath and document.PathName are not on the same drive.");
      return absolutePath;
    }

    public static string MakeAbsolutePathFromDocument(Document document, string relativePath)
    {
      if (String.IsNullOrEmpty(relativePath))
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CoordinationModel MakeAbsolutePathFromDocument failed because relativePath is null or empty.");
        return relativePath;
      }

      // Rooted input is already absolute and is returned as is.
      if (Path.IsPathRooted(relativePath))
      {
        return relativePath;
      }

      if (null == document)
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CoordinationModel MakeAbsolutePathFromDocument failed because document is null.");
        return relativePath;
      }

      if (String.IsNullOrEmpty(document.PathName))
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CoordinationModel MakeAbsolutePathFromDocument failed because document.PathName is null (document not yet saved?).");
        return relativePath;
      }

      // This implementation assumes that MakeAbsolutePathFromDocument is not being called from
      //   a non-UI thread, and that no other thread will be modifying the current directory at
      //   the same time (as there is only one current directory per process).

      var docDirectory = Path.GetDirectoryName(document.PathName);
      if (!String.IsNullOrEmpty(docDirectory))
      {
        var oldDirectory = Directory.GetCurrentDirectory();
        // GetFullPath resolves against the process current directory, so it is switched to the
        // document folder and restored afterwards; if GetFullPath throws, the old directory is not
        // restored.
        Directory.SetCurrentDirectory(docDirectory);
        // Resolve the path relative to the current directory; we assume
        // that the relativePath is relative to the document directory.
        var absolutePath = Path.GetFullPath(relativePath);
        Directory.SetCurrentDirectory(oldDirectory);
        return absolutePath;
      }

      CoordinationModelDBApplication.WriteJournalComment(
        "CoordinationModel MakeAbsolutePathFromDocument failed because document directory is null.");
      return relativePath;
    }

    public static bool AreThosePathsEquivalent(Document document, string path1, string path2)
    {
      //Very Important!  Need to uppercase the path because we are doing a generic uri comparison and most uri
      // comparison algorithms do not compare casing, it is simpler to just uppercase both paths.
      if (path1 != null && path2 != null && String.Equals(
            path1.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
              .ToUpperInvariant(),
            path2.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
              .ToUpperInvariant(), StringComparison.InvariantCulture))
      {
        return true;
      }

      // The strings were not immediately equal so we need to construct absolute paths.
      if (null == document)
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CoordinationModel AreThosePathsEquivalent failed because document is null.");
        return false;
      }

      if (String.IsNullOrEmpty(document.PathName))
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CoordinationModel AreThosePathsEquivalent failed because document.PathName is null (document not yet saved?).");
        return false;
      }

      // The null checks for each path come after the quick compare because that compare already
      // treats nulls as not equal.
      if (null == path1)
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CoordinationModel AreThosePathsEquivalent failed because path1 is null.");
        return false;
      }

      if (null == path2)
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CoordinationModel AreThosePathsEquivalent failed because path2 is null.");
        return false;
      }

      // Convert relative paths to absolute.
      var fullPath1 = PathUtilities.MakeAbsolutePathFromDocument(document, path1);
      var fullPath2 = PathUtilities.MakeAbsolutePathFromDocument(document, path2);

      return String.Equals(fullPath1.TrimEnd(Path.DirectorySeparatorChar,
        Path.AltDirectorySeparatorChar).ToUpperInvariant(),
        fullPath2.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
          .ToUpperInvariant(), StringComparison.InvariantCulture);
    }

    public static bool IsPathRooted(string path)
    {
      var isRoot = false;
      // Any exception from Path.IsPathRooted is swallowed and reported as not rooted.
      try
      {
        isRoot = Path.IsPathRooted(path);
      }
      catch (Exception)
      {
      }

      return isRoot;
    }
  }
}
