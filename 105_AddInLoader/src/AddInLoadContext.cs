using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using AddInLoader.Interfaces;

namespace AddInLoader
{
    /// <summary>
    /// The load context of an add-in: the host's own and core assemblies are shared with the
    /// default context, everything else the add-in needs is loaded from the add-ins registered
    /// in its settings.
    /// </summary>
    public class AddInLoadContext : AssemblyLoadContext
    {
        /// <summary>
        /// The assembly names the default context loads from the host's own files.
        /// </summary>
        private static readonly Lazy<HashSet<string>> s_hostAssemblies = new Lazy<HashSet<string>>(() =>
            new HashSet<string>(((AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES") as string) ?? "")
                .Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries)
                .Select(Path.GetFileNameWithoutExtension), StringComparer.OrdinalIgnoreCase));

        /// <summary>
        /// Where the loader reports errors; null until the host sets one.
        /// </summary>
        public static IAddInLoaderLogger Logger { get; set; }

        /// <summary>
        /// The host's install folder, which core assembly paths are relative to.
        /// </summary>
        public static string RootDirectory { get; set; } = AppContext.BaseDirectory;

        public AddInContextSettings ContextSettings { get; } = new AddInContextSettings();

        /// <summary>
        /// A context for the add-in assembly, whose dependencies it resolves.
        /// </summary>
        public AddInLoadContext(string addInAssemblyPath)
            : base(Path.GetFileNameWithoutExtension(addInAssemblyPath))
        {
            ContextSettings.RegisterAddInAssemblyForResolution(addInAssemblyPath);
        }

        protected override Assembly Load(AssemblyName assemblyName)
        {
            // The host's own assemblies (its API, the runtime) come from the default context, so
            // add-ins and host share their types.
            if (s_hostAssemblies.Value.Contains(assemblyName.Name))
                return null;

            // A core assembly is the host's copy, loaded once for every add-in.
            string corePath = CoreAssemblyUtils.GetCoreAssemblyPath(assemblyName.Name + ".dll");
            if (corePath != null)
                return Default.LoadFromAssemblyPath(corePath);

            string path = ContextSettings.Resolve(assemblyName.Name, unmanaged: false);
            if (path == null)
                return null;
            try
            {
                return LoadFromAssemblyPath(path);
            }
            catch (Exception e) when (e is IOException || e is BadImageFormatException)
            {
                Logger?.ReportError($"Failed to load '{assemblyName.Name}' from {path}: {e.Message}");
                return null;
            }
        }

        protected override IntPtr LoadUnmanagedDll(string unmanagedDllName)
        {
            string path = ContextSettings.Resolve(unmanagedDllName, unmanaged: true);
            return path == null ? IntPtr.Zero : LoadUnmanagedDllFromPath(path);
        }
    }
}
