namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// Templates are used as fallbacks if queries to get the appropriate
    /// uri's fail, and to keep states of the browser consistent.
    /// </summary>
    public static class KnownTemplates
    {
        /// <summary>
        /// The page shown when offline.
        /// </summary>
        public static readonly string Offline    = "offline-template.html";
    }
}
