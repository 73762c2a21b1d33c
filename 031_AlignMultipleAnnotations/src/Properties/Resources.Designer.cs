namespace AlignMultipleAnnotations.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("AlignMultipleAnnotations.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align Multiple Annotations.
        /// </summary>
        internal static string String_AlignMultipleAnnotations {
            get {
                return ResourceManager.GetString("String_AlignMultipleAnnotations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distribute Multiple Annotations.
        /// </summary>
        internal static string String_DistributeMultipleAnnotations {
            get {
                return ResourceManager.GetString("String_DistributeMultipleAnnotations", resourceCulture);
            }
        }
    }
}
