// The steel-detailing host's stand-in: one command a plug-in registered with [CommandMethod].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SteelHost
{
    public class PluginCommand
    {
        private static readonly Dictionary<Type, object> s_instances = new Dictionary<Type, object>();

        public PluginCommand(string name, string group, MethodInfo method, string localName = null)
        {
            Name = name;
            LocalName = localName;
            Group = group;
            Method = method;
        }

        public string Name { get; }
        public string Group { get; }

        /// <summary>The command's local name (the attribute's localized name id; the host has no resources, so the id itself).</summary>
        public string LocalName { get; }
        public MethodInfo Method { get; }

        /// <summary>Runs the command; an instance method's class is created once and kept, as the host does.</summary>
        public void Run()
        {
            object target = null;
            if (!Method.IsStatic && !s_instances.TryGetValue(Method.DeclaringType, out target))
            {
                target = Activator.CreateInstance(Method.DeclaringType);
                s_instances[Method.DeclaringType] = target;
            }
            Method.Invoke(target, null);
        }

        /// <summary>The plug-in's types this host can load (screens of a desktop framework it lacks are left aside).</summary>
        public static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>The commands of an assembly: its public methods marked with either command attribute (the CAD platform's or the steel host's).</summary>
        public static List<PluginCommand> Find(Assembly assembly)
        {
            var commands = new List<PluginCommand>();
            foreach (Type type in LoadableTypes(assembly))
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    foreach (object attr in method.GetCustomAttributes(false))
                    {
                        Type at = attr.GetType();
                        if (at.Name != "CommandMethodAttribute") continue;
                        string name = (string)at.GetProperty("GlobalName").GetValue(attr);
                        string group = (string)at.GetProperty("GroupName")?.GetValue(attr);
                        string local = (string)at.GetProperty("LocalizedNameId")?.GetValue(attr);
                        commands.Add(new PluginCommand(name, group, method, local));
                    }
                }
            }
            return commands;
        }
    }
}
