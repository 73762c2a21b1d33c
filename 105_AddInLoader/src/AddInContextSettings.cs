using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Loader;

namespace AddInLoader
{
    /// <summary>
    /// The add-in assemblies whose dependencies a load context resolves, each through its own
    /// dependency file or, without one, its folder.
    /// </summary>
    public class AddInContextSettings
    {
        private readonly List<(string Path, AssemblyDependencyResolver Resolver)> m_addIns = new List<(string, AssemblyDependencyResolver)>();

        /// <summary>
        /// Adds an add-in assembly; its dependencies resolve from then on. A path registered before
        /// is not added twice.
        /// </summary>
        public void RegisterAddInAssemblyForResolution(string assemblyPath)
        {
            string fullPath = Path.GetFullPath(assemblyPath);
            lock (m_addIns)
            {
                if (m_addIns.Any(a => string.Equals(a.Path, fullPath, System.StringComparison.OrdinalIgnoreCase)))
                    return;
                m_addIns.Add((fullPath, new AssemblyDependencyResolver(fullPath)));
            }
        }

        internal IReadOnlyList<string> AddInAssemblies
        {
            get { lock (m_addIns) return m_addIns.Select(a => a.Path).ToList(); }
        }

        /// <summary>
        /// The file of a managed (or, with <paramref name="unmanaged"/>, native) dependency: what a
        /// registered add-in's dependency file names, else a file of that name in its folder.
        /// </summary>
        internal string Resolve(string name, bool unmanaged)
        {
            lock (m_addIns)
            {
                foreach (var (path, resolver) in m_addIns)
                {
                    string resolved = unmanaged ? resolver.ResolveUnmanagedDllToPath(name) : resolver.ResolveAssemblyToPath(new System.Reflection.AssemblyName(name));
                    if (resolved != null)
                        return resolved;
                }
                if (unmanaged)
                    return null;
                foreach (var (path, _) in m_addIns)
                {
                    string candidate = Path.Combine(Path.GetDirectoryName(path), name + ".dll");
                    if (File.Exists(candidate))
                        return candidate;
                }
            }
            return null;
        }
    }
}
