using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// A consistent spelling for the Path types
    /// </summary>
    public struct PathTypes
    {
        /// <summary>
        /// The component address is a local path consisting of the drive and folder separated with backslashes.
        /// </summary>
        public const string Absolute = "Absolute";

        /// <summary>
        /// The drive and folders is to be interpreted relative to the current folder.
        /// A starting folder name, if any, refers to the current folder.
        /// Thus a leading “.\” is optional as in “.\dir\cube.nwc” or “dir\cube.nwc”, either of which is allowed.
        /// Leading “..\” refers to one level above the current folder in the hierarchy.
        /// </summary>
        public const string Relative = "Relative";

        /// <summary>
        /// A Cloud path
        /// </summary>
        public const string Cloud = "Cloud";
    }
}
