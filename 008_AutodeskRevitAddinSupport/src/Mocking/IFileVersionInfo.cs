/*
 * Declares the major, minor and build file version parts and the product version string.
 */
namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IFileVersionInfo
    {
        public int FileMajorPart { get; }

        public int FileMinorPart { get; }

        public int FileBuildPart { get; }

        public string ProductVersion { get; }
    }
}
