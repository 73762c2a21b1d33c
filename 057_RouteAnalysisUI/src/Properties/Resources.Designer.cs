namespace RouteAnalysisUI.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("RouteAnalysisUI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string MultiplePathsTitle {
            get {
                return ResourceManager.GetString("MultiplePathsTitle", resourceCulture);
            }
        }

        internal static string MultiplePathsSeparationError {
            get {
                return ResourceManager.GetString("MultiplePathsSeparationError", resourceCulture);
            }
        }

        internal static string StringImports {
            get {
                return ResourceManager.GetString("StringImports", resourceCulture);
            }
        }

        internal static string StringHiddenElements {
            get {
                return ResourceManager.GetString("StringHiddenElements", resourceCulture);
            }
        }

        internal static string StringDemolishedElements {
            get {
                return ResourceManager.GetString("StringDemolishedElements", resourceCulture);
            }
        }

        internal static string StringUnderlayElements {
            get {
                return ResourceManager.GetString("StringUnderlayElements", resourceCulture);
            }
        }

        internal static string StringRevit {
            get {
                return ResourceManager.GetString("StringRevit", resourceCulture);
            }
        }

        internal static string StringInvalidZoneSettings {
            get {
                return ResourceManager.GetString("StringInvalidZoneSettings", resourceCulture);
            }
        }

        internal static string StringInvalidZoneDetails {
            get {
                return ResourceManager.GetString("StringInvalidZoneDetails", resourceCulture);
            }
        }
    }
}
