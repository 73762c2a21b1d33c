using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// An interface that encapsulates navisworks link properties formatted for display in the Coordination ModelBrowser
    /// </summary>
    public interface INavisworksLinkStatus
    {
        /// <summary>
        /// The link name
        /// </summary>
        string LinkName { get; set; }

        /// <summary>
        /// The path to the link as saved in the hosted file
        /// </summary>
        string SavedPath { get; set; }

        /// <summary>
        /// The type that describes how the SavedPath is interpreted
        /// </summary>
        NavisworksLinkPathType SavedPathType { get; set; }

        /// <summary>
        /// An absolute path to the linked NWD
        /// </summary>
        string AbsolutePath { get; set; }

        /// <summary>
        /// The file size in bytes
        /// </summary>
        long FileSizeBytes { get; set; }

        /// <summary>
        /// The status of the link
        /// </summary>
        NavisworksLinkStatusType Status { get; set; }

        /// <summary>
        /// The point on the linked model mapped to the project origin
        /// </summary>
        NavisworksLinkPositionType Positioning { get; set; }

        /// <summary>
        /// The count of instances in the model
        /// </summary>
        int InstancesCount { get; set; }
    }
}
