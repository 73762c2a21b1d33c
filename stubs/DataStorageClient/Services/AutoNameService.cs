// Stand-in for the host's naming service statics (AutoNameService): the product's release name and build, from the host's entry assembly.
using System.Reflection;

namespace DataStorageServices
{
    public static class AutoNameService
    {
        /// <summary>The product's release name: the entry assembly's product attribute, else its name.</summary>
        public static string getProductReleaseName()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            return entry?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? entry?.GetName().Name ?? string.Empty;
        }

        /// <summary>The product's build: the entry assembly's version.</summary>
        public static string getVersionBuild() => Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? string.Empty;

        /// <summary>The build label of the product's source: the entry assembly's informational version, else its version.</summary>
        public static string getCrsVersionString() =>
            Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? getVersionBuild();
    }
}
