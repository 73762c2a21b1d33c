/*
 * Holds descriptive details for a linked model view as plain settable properties that callers fill
 * in. The constructor sets every string to empty and both integers to zero, so a fresh instance
 * has no null strings.
 */
namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Supplements external reference details beyond what the external data object returns.
    /// </summary>
    public class ViewData
    {
        public string ProjectId { get; set; }
        public string ProjectRegion { get; set; }
        public string ItemId { get; set; }
        public string FolderChain { get; set; }
        public string PathType { get; set; }
        public string ModelViewUrl { get; set; }
        public string ModelName { get; set; }
        public string ViewName { get; set; }
        public string DataSource { get; set; }
        public string LatestVersion { get; set; }
        public string CurrentVersion { get; set; }
        public string DisplayVersion { get; set; }
        public string VersionUrn { get; set; }
        public string Size { get; set; }
        public int InstancesCount { get; set; }
        public int Positioning { get; set; }

        /// <summary>
        /// The empty-string state holds only until a caller assigns a value, because the setters
        /// accept null.
        /// </summary>
        public ViewData()
        {
            ProjectId = "";
            ProjectRegion = "";
            ItemId = "";
            FolderChain = "";
            PathType = "";
            ModelViewUrl = "";
            ModelName = "";
            ViewName = "";
            DataSource = "";
            LatestVersion = "";
            CurrentVersion = "";
            DisplayVersion = "";
            VersionUrn = "";
            Size = "";
            InstancesCount = 0;
            Positioning = 0;
        }
    }
}
