/*
 * Wraps a FileVersionInfo and exposes its major, minor and build file parts plus the product
 * version.
 */
using System.Diagnostics;
using Autodesk.Extensions;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    public class FileVersionInfoAdapter : IFileVersionInfo
    {
        private readonly FileVersionInfo _actual;

        public FileVersionInfoAdapter(FileVersionInfo input)
        {
            // The wrapped value is checked with Check.IsNotNull before being stored, since every
            // property reads through it.
            Check.IsNotNull(input, nameof(input));

            _actual = input;
        }

        public int FileMajorPart => _actual.FileMajorPart;

        public int FileMinorPart => _actual.FileMinorPart;

        public int FileBuildPart => _actual.FileBuildPart;

        /// <summary>
        /// A missing product version becomes an empty string, so callers never receive null here.
        /// </summary>
        public string ProductVersion => _actual.ProductVersion ?? string.Empty;
    }
}
