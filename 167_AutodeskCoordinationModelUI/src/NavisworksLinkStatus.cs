using Autodesk.CoordinationModelDB;

namespace Autodesk.CoordinationModelUI
{
    /// <summary>
    /// Coordination-model link properties formatted for display in the Coordination Model browser.
    /// </summary>
    public class NavisworksLinkStatus : INavisworksLinkStatus
    {
        public string LinkName { get; set; }
        public string SavedPath { get; set; }
        public NavisworksLinkPathType SavedPathType { get; set; }
        public string AbsolutePath { get; set; }
        public long FileSizeBytes { get; set; }
        public NavisworksLinkStatusType Status { get; set; }
        public NavisworksLinkPositionType Positioning { get; set; }
        public int InstancesCount { get; set; }
    }
}
