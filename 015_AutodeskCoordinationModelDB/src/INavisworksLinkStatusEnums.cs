using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Describes how the link path is interpreted
    /// </summary>
    public enum NavisworksLinkPathType
    {
        /// <summary>
        /// As a windows drive and folder path
        /// </summary>
        Absolute,
        /// <summary>
        /// A path relative from the RVT
        /// </summary>
        Relative
    }

    /// <summary>
    /// The state of the link
    /// </summary>
    public enum NavisworksLinkStatusType
    {
        /// <summary>
        /// The Link was not found or resolved
        /// </summary>
        NotFound, 
        /// <summary>
        /// The Link was resolved but did not load
        /// </summary>
        Found, 
        /// <summary>
        /// The Link was unloaded
        /// </summary>
        Unloaded,
        /// <summary>
        /// The Link loaded successfully
        /// </summary>
        Loaded,
        /// <summary>
        /// The link encountered an exception in the Navisworks API during opening
        /// </summary>
        ErrorOpening
    }

    /// <summary>
    /// The positioning setting of the link mapping NWD origin and RVT origin
    /// </summary>
    public enum NavisworksLinkPositionType
    {
        /// <summary>
        /// Global origin to origin
        /// </summary>
        OriginToOrigin,
        /// <summary>
        /// By shared origin
        /// </summary>
        Shared
    }
}
