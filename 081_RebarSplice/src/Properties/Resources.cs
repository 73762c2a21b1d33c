/*
 * Looks up the RebarSplice strings by key through one ResourceManager over the assembly's
 * "RebarSplice.Properties.Resources" resources. The manager is created on first use and reused
 * after that.
 */
namespace RebarSplice.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resources, or the lookups below fail.
                    resourceMan = new global::System.Resources.ResourceManager("RebarSplice.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string string_external_server_splice_desc {
            get {
                // GetString uses the current UI culture and returns null when the key is absent.
                return ResourceManager.GetString("string_external_server_splice_desc");
            }
        }
        
        internal static string string_external_server_splice_name {
            get {
                return ResourceManager.GetString("string_external_server_splice_name");
            }
        }
    }
}
