// The steel-detailing host's stand-in: loads a plug-in, starts it, runs its commands and a connection rule, and stops it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace SteelHost
{
    public static class Program
    {
        const string Usage = "usage: SteelHost PLUGIN.dll [--run COMMAND]... [--answer TEXT]... [--rule RULECLASS]... [--model MODEL.json [--rule-assembly RULE.dll]]\n" +
                             "   or: SteelHost --create ASSEMBLY.dll:CLASS [--call MEMBER[:ARG,ARG...]]... [--create ...]";

        public static int Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "--create")
            {
                int created = ComObjectRunner.Run(args, Console.Out);
                if (created == 2) Console.Error.WriteLine(Usage);
                return created;
            }
            if (args.Length == 0 || args[0].StartsWith("--")) { Console.Error.WriteLine(Usage); return 2; }
            var run = new List<string>();
            var rules = new List<string>();
            string model = null, ruleAssembly = null;
            for (int i = 1; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--run": run.Add(value); i++; break;
                    case "--rule": rules.Add(value); i++; break;
                    case "--model": model = value; i++; break;
                    case "--rule-assembly": ruleAssembly = value; i++; break;
                    case "--answer": Autodesk.AutoCAD.EditorInput.Editor.ScriptedInput.Enqueue(value); i++; break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            }

            HostAssemblies.Place(args[0]);
            Assembly plugin = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            Console.WriteLine("Loaded " + plugin.GetName().Name);

            List<(object app, Type iface)> apps = ExtensionApplications(plugin);
            foreach (var (app, iface) in apps)
            {
                Console.WriteLine("Initialize " + app.GetType().FullName);
                iface.GetMethod("Initialize").Invoke(app, null);
            }

            List<PluginCommand> commands = PluginCommand.Find(plugin);
            Console.WriteLine("Commands (" + commands.Count + "):");
            foreach (PluginCommand c in commands)
                Console.WriteLine("  " + c.Name + (c.LocalName != null && c.LocalName != c.Name ? " (" + c.LocalName + ")" : "") + "  [" + c.Group + "]  " + c.Method.DeclaringType.FullName + "." + c.Method.Name);

            int rc = 0;
            if (model != null && rules.Count == 0)
            {
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Open(Path.GetFullPath(model), false);
                ModelLoader.Load(model, Console.Out);
            }
            foreach (string name in run)
            {
                PluginCommand command = commands.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(c.LocalName, name, StringComparison.OrdinalIgnoreCase));
                if (command == null) { Console.WriteLine("Unknown command: " + name); rc = 1; continue; }
                Console.WriteLine("Run " + command.Name);
                try
                {
                    command.Run();
                    Console.WriteLine("  " + command.Name + " ended");
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine("  " + command.Name + " failed: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                    rc = 1;
                }
            }

            foreach (string rule in rules)
            {
                Assembly ruleAsm = ruleAssembly == null ? plugin : Assembly.LoadFrom(Path.GetFullPath(ruleAssembly));
                if (model == null) { Console.Error.WriteLine(Usage); return 2; }
                rc |= RuleRunner.Run(ruleAsm, rule, model, Console.Out);
            }

            foreach (var (app, iface) in apps)
            {
                Console.WriteLine("Terminate " + app.GetType().FullName);
                iface.GetMethod("Terminate").Invoke(app, null);
            }
            return rc;
        }

        /// <summary>Creates each class of the plug-in that implements either start interface (the CAD platform's or the steel host's).</summary>
        static List<(object, Type)> ExtensionApplications(Assembly plugin)
        {
            var apps = new List<(object, Type)>();
            foreach (Type type in PluginCommand.LoadableTypes(plugin).Where(t => t.IsClass && !t.IsAbstract))
            {
                Type iface = type.GetInterfaces().FirstOrDefault(i => i.Name == "IExtensionApplication");
                if (iface != null) apps.Add((Activator.CreateInstance(type), iface));
            }
            return apps;
        }
    }
}
