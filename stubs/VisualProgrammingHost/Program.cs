// Stand-in for the visual-programming host's headless command-line program: it loads the extensions its manifests name, hands them the model, and runs the host's thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using System.Xml.Linq;
using Dynamo.Core;
using Dynamo.Extensions;
using Dynamo.Models;

namespace VisualProgrammingHost
{
    /// <summary>
    /// Arguments: --userdata DIR (where preferences go), --keepalive (serve until stopped instead of
    /// exiting after start-up); the rest (--playerport N, --noconsole, ...) is for the extensions,
    /// which read the command line themselves.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var userData = Array.IndexOf(args, "--userdata");
            if (userData >= 0 && userData + 1 < args.Length)
                PathManager.Instance.UserDataDirectory = args[userData + 1];

            var model = new DynamoModel { CLIMode = true };
            var dispatcher = Dispatcher.CurrentDispatcher;
            var extensions = LoadExtensions(AppContext.BaseDirectory);
            foreach (var extension in extensions)
                extension.Startup(new StartupParams());
            foreach (var extension in extensions)
                extension.Ready(new ReadyParams(model));
            Console.WriteLine("Host ready");

            if (args.Contains("--keepalive"))
            {
                AppDomain.CurrentDomain.ProcessExit += (_, _) => dispatcher.InvokeShutdown();
                Console.CancelKeyPress += (_, e) =>
                {
                    e.Cancel = true;
                    dispatcher.InvokeShutdown();
                };
                Dispatcher.Run();
            }

            foreach (var extension in extensions)
            {
                extension.Shutdown();
                extension.Dispose();
            }
            model.ShutDown(false);
            Console.WriteLine("Host stopped");
            return 0;
        }

        /// <summary>Each *_ExtensionDefinition.xml names an assembly (relative to the manifest) and the extension type in it.</summary>
        private static List<IExtension> LoadExtensions(string directory)
        {
            var extensions = new List<IExtension>();
            foreach (var manifest in Directory.GetFiles(directory, "*_ExtensionDefinition.xml"))
            {
                try
                {
                    var definition = XDocument.Load(manifest).Root;
                    var assemblyPath = Path.Combine(Path.GetDirectoryName(manifest), (string)definition.Element("AssemblyPath"));
                    var type = Assembly.LoadFrom(assemblyPath).GetType((string)definition.Element("TypeName"), true);
                    var extension = (IExtension)Activator.CreateInstance(type);
                    extensions.Add(extension);
                    Console.WriteLine($"Loaded extension {extension.Name} ({extension.UniqueId}) from {Path.GetFileName(manifest)}");
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"Could not load the extension of {Path.GetFileName(manifest)}: {e.Message}");
                }
            }
            return extensions;
        }
    }
}
