// Stand-in for the CAD host's add-in loader: loads the add-ins a manifest names, each into its own load context of part 105, starts and stops them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.RevitAddIns;

namespace Host
{
    /// <summary>
    /// Loads the add-ins a manifest names and starts their applications. Each assembly goes into a
    /// load context of its own, but one that shares any library another add-in already loaded under
    /// the same name and version. A path loaded before gives back the same assembly. Manifest
    /// commands are only kept for the command runner. An application is started only if its
    /// OnStartup succeeds, and a shutdown callback is kept for each one started. Shutdown calls
    /// these callbacks newest first. Manifest warnings, load failures and startup exceptions are
    /// printed as warnings, and loading goes on with the next entry.
    /// </summary>
    internal sealed class AddInSession
    {
        private readonly Application m_application;
        private readonly List<(string Name, Func<object> Shutdown)> m_started = new List<(string, Func<object>)>();

        internal AddInSession(Application application)
        {
            m_application = application;
            AddInLoader.AddInLoadContext.Logger = new LoaderLog();
        }

        /// <summary>The add-in loader's errors, shown as load warnings.</summary>
        private sealed class LoaderLog : AddInLoader.Interfaces.IAddInLoaderLogger
        {
            public void ReportError(string message) => Warn(WarningType.WT_AssemblyLoadError, message);
        }

        /// <summary>The add-in assemblies loaded so far.</summary>
        internal List<Assembly> Assemblies { get; } = new List<Assembly>();

        /// <summary>The external commands the manifests declare.</summary>
        internal List<RevitAddInCommand> Commands { get; } = new List<RevitAddInCommand>();

        internal IEnumerable<string> Started => m_started.Select(s => s.Name);

        internal static void Warn(WarningType type, string message) => Console.WriteLine($"Warning: {type}: {message}");

        /// <summary>Loads every entry of the manifest; an entry that fails is reported and the next one goes on.</summary>
        internal void Load(RevitAddInManifest manifest)
        {
            foreach (ManifestWarning warning in manifest.Warnings)
                Warn(warning.Type, warning.Message);
            foreach (RevitAddInItem item in manifest.Items)
            {
                string name = (item as RevitAddInApplication)?.Name ?? (item as RevitAddInDBApplication)?.Name ?? (item as RevitAddInCommand)?.Text ?? item.FullClassName;
                Assembly assembly = LoadAssembly(item.AssemblyFullPath, name);
                if (assembly == null)
                    continue;
                if (item is RevitAddInCommand command)
                {
                    // The host also lists manifest commands under the Add-Ins tab's External
                    // Tools; this stub only records them, so CommandRunner can find them by text
                    // or class name.
                    Commands.Add(command);
                    continue;
                }
                object app;
                try
                {
                    Type type = assembly.GetType(item.FullClassName) ?? throw new TypeLoadException($"{item.FullClassName} is not in {assembly.GetName().Name}.");
                    app = Activator.CreateInstance(type, true);
                }
                catch (Exception e)
                {
                    Warn(WarningType.WT_InstantiationException, $"\"{name}\": {(e.InnerException ?? e).Message}");
                    continue;
                }
                Start(item, name, app);
            }
        }

        /// <summary>Loads an add-in assembly into a load context of its own, which resolves what it needs from its folder.</summary>
        internal Assembly LoadAssembly(string path, string name)
        {
            if (!File.Exists(path))
            {
                Warn(WarningType.WT_AssemblyNotFound, $"\"{name}\": the assembly {path} does not exist. The add-in is not loaded.");
                return null;
            }
            path = Path.GetFullPath(path);
            Assembly loaded = Assemblies.FirstOrDefault(a => a.Location == path);
            if (loaded != null)
                return loaded;
            try
            {
                loaded = SharedLoadContext.Find(AssemblyName.GetAssemblyName(path)) ?? new SharedLoadContext(path).LoadFromAssemblyPath(path);
                SharedLoadContext.Record(loaded);
            }
            catch (Exception e)
            {
                Warn(WarningType.WT_AssemblyLoadError, $"\"{name}\": {e.Message}");
                return null;
            }
            Assemblies.Add(loaded);
            Console.WriteLine("Loaded " + path);
            return loaded;
        }

        /// <summary>
        /// An add-in's load context in which an assembly another add-in loaded already (same name and
        /// version) is shared, as the host shares its core add-in libraries, so add-ins built on
        /// one library see the same statics.
        /// </summary>
        private sealed class SharedLoadContext : AddInLoader.AddInLoadContext
        {
            private static readonly Dictionary<string, Assembly> s_loaded = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

            internal SharedLoadContext(string path) : base(path)
            {
            }

            internal static Assembly Find(AssemblyName name)
            {
                lock (s_loaded)
                    return s_loaded.TryGetValue(name.Name, out Assembly a) && a.GetName().Version == name.Version ? a : null;
            }

            internal static void Record(Assembly assembly)
            {
                lock (s_loaded)
                    s_loaded.TryAdd(assembly.GetName().Name, assembly);
            }

            protected override Assembly Load(AssemblyName assemblyName)
            {
                Assembly shared = Find(assemblyName);
                if (shared != null)
                    return shared;
                Assembly loaded = base.Load(assemblyName);
                if (loaded != null && loaded.Location.Length > 0 && GetLoadContext(loaded) == this)
                    Record(loaded);
                return loaded;
            }
        }

        private void Start(RevitAddInItem item, string name, object app)
        {
            string what = $"{name} ({app.GetType().FullName})";
            try
            {
                if (item is RevitAddInApplication && app is IExternalApplication ui)
                {
                    Result result = ui.OnStartup(new UIControlledApplication(m_application));
                    Console.WriteLine($"OnStartup {what}: {result}");
                    if (result != Result.Succeeded)
                        return;
                    APIExternalApplications.g_ExternalApplications.Add(ui);
                    m_started.Add((name, () => ui.OnShutdown(new UIControlledApplication(m_application))));
                }
                else if (item is RevitAddInDBApplication && app is IExternalDBApplication db)
                {
                    ExternalDBApplicationResult result = db.OnStartup(new ControlledApplication(m_application) { ActiveAddInId = new AddInId(item.AddInId) });
                    Console.WriteLine($"OnStartup {what}: {result}");
                    if (result == ExternalDBApplicationResult.Succeeded)
                        m_started.Add((name, () => db.OnShutdown(new ControlledApplication(m_application))));
                }
                else
                    Warn(WarningType.WT_ClassNotRegisteredForAPI, $"{what} does not implement the {(item is RevitAddInApplication ? "IExternalApplication" : "IExternalDBApplication")} interface.");
            }
            catch (Exception e)
            {
                Warn(WarningType.WT_ExceptionThrown, $"OnStartup {what} threw {e.GetType().Name}: {e.Message}");
            }
        }

        /// <summary>Stops the started applications, last started first, then empties the registry.</summary>
        internal void Shutdown()
        {
            for (int i = m_started.Count - 1; i >= 0; i--)
            {
                try
                {
                    Console.WriteLine($"OnShutdown {m_started[i].Name}: {m_started[i].Shutdown()}");
                }
                catch (Exception e)
                {
                    Warn(WarningType.WT_ExceptionThrown, $"OnShutdown {m_started[i].Name} threw {e.GetType().Name}: {e.Message}");
                }
            }
            APIExternalApplications.onShutdown();
        }
    }
}
