/*
 * Holds the waypoint names and attribute keys that are passed to CollectADPData. The first group
 * covers browser initialization: browser version, extra arguments, result and exception details.
 * The second group covers selecting a changed element on a changes page and showing it in a
 * version. Its attributes carry the change type, the kinds of modification, the element identity
 * and the two versions. Keys are bare names because the "Rvt.Attr." prefix is added when the data
 * is sent.
 */
namespace Autodesk.LightboxDB.Analytics
{
    internal static class LightboxADPWaypointAttributes
    {
        /* Initialization waypoint */
        internal const string ChangesReviewBrowserWaypoint = "ChangesReviewBrowser";
        internal const string ChangesDetailsBrowserWaypoint = "ChangesDetailsBrowser";
        internal const string BrowserVersionAttribute = "BrowserVersion";
        internal const string InitializationExceptionAttribute = "InitializationException";
        internal const string InitializationExceptionTypeAttribute = "InitializationExceptionType";
        internal const string AdditionalBrowserArgumentsAttribute = "AdditionalBrowserArguments";
        internal const string InitializationResultAttribute = "InitializationResult";

        /* Element changed in Review/Details page waypoints */
        internal const string ChangesReviewChangedElementSelectedWaypoint = "CoordModelChangesPage_ElementSelected";
        internal const string ChangesReviewChangedElementShowWaypoint = "CoordModelChangesDetailsPage_ElementShowInVersion";
        internal const string ElementChangeTypeAttribute = "ElementChangeType";
        /// <summary>
        /// These three flags separate shape, property and transform changes of the selected
        /// element.
        /// </summary>
        internal const string ShapeModificationAttribute = "ShapeModification";
        internal const string PropertiesModificationAttribute = "PropertiesModification";
        internal const string TransformationModificationAttribute = "TransformationModification";
        internal const string ElementNameAttribute = "ElementName";
        internal const string ElementExternalIdAttribute = "ElementExternalId";
        internal const string CurrentVersionAttribute = "CurrentVersion";
        internal const string PreviousVersionAttribute = "PreviousVersion";
        internal const string ShowElementChangedInPreviousVersionAttribute = "ShowElementChangedInPreviousVersion";
    } 
};
