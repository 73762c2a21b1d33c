namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// Queries for query strings which are supported directly by the HTTP Endpoints.
    /// </summary>
    public static class KnownQueryStringParameters
    {
        /// <summary>
        /// Single data center
        /// </summary>
        public static readonly string Env                           = "env";

        /// <summary>
        /// Display language
        /// </summary>
        public static readonly string Language                      = "lang";

        /// <summary>
        /// Revit
        /// </summary>
        public static readonly string ApplicationName               = "application-name";

        /// <summary>
        /// e.g. 2017
        /// </summary>
        public static readonly string ApplicationVersion            = "application-version";

        /// <summary>
        /// e.g. 3.0.0
        /// </summary>
        public static readonly string PluginVersion                 = "plugin-version";

        /// <summary>
        /// True or False
        /// </summary>
        public static readonly string TogglePushpinsInitialState    = "toggle-pushpins-initial-state";

        /// <summary>
        /// Values: 1 (true) or 0 (false)
        /// </summary>
        public static readonly string UserHasMcAccess               = "user-has-mc-access";

        /// <summary>
        /// Values: 1 (true) or 0 (false)
        /// </summary>
        public static readonly string IsAccProject = "is-acc-project";

        /// <summary>
        /// Value is a semicolon-separated array of version checks we can skip.
        /// Values: Sdk, Viewer etc.
        /// </summary>
        public static readonly string SkipVersionCheck = "skip-version-check";
    }
}
