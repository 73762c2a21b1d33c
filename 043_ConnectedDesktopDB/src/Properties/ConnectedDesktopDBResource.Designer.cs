namespace ConnectedDesktopDB {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    internal class ConnectedDesktopDBResource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ConnectedDesktopDBResource() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ConnectedDesktopDB.ConnectedDesktopDBResource", typeof(ConnectedDesktopDBResource).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The linked file is a local copy that could not be referenced from the shared drive.
        /// </summary>
        internal static string LocalFileFailureMessage {
            get {
                return ResourceManager.GetString("LocalFileFailureMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove Link.
        /// </summary>
        internal static string DeleteElementsButton {
            get {
                return ResourceManager.GetString("DeleteElementsButton", resourceCulture);
            }
        }
    }
}
