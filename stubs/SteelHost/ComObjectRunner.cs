// The steel-detailing host's stand-in: creates a COM-visible class of a managed library by name, as the host does, and calls its members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace SteelHost
{
    /// <summary>
    /// `--create ASSEMBLY.dll:CLASS [--call MEMBER[:ARG,ARG...]]...` (repeatable). Arguments fill the member's
    /// plain parameters in order; a window handle is the host's (none here); an interface parameter gets the
    /// host's callback object, which prints each call it receives; out parameters and results are printed.
    /// </summary>
    public static class ComObjectRunner
    {
        public static int Run(string[] args, TextWriter output)
        {
            int rc = 0;
            object target = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[++i] : null;
                if (value == null) return 2;
                try
                {
                    if (args[i - 1] == "--create") { target = null; target = Create(value, output); }
                    else if (args[i - 1] == "--call") { if (target != null) Call(target, value, output); else rc = 1; }
                    else return 2;
                }
                catch (Exception e)
                {
                    if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                    output.WriteLine("  failed: " + e.GetType().Name + ": " + e.Message.Split('\n')[0].Trim());
                    rc = 1;
                }
            }
            return rc;
        }

        static object Create(string spec, TextWriter output)
        {
            int colon = spec.LastIndexOf(':');
            Assembly asm = Assembly.LoadFrom(Path.GetFullPath(spec.Substring(0, colon)));
            string name = spec.Substring(colon + 1);
            Type type = PluginCommand.LoadableTypes(asm).FirstOrDefault(t => t.FullName == name || t.Name == name)
                ?? throw new TypeLoadException("No class " + name + " in " + asm.GetName().Name);
            output.WriteLine("Create " + type.FullName + " (" + asm.GetName().Name + (type.IsDefined(typeof(System.Runtime.InteropServices.ComVisibleAttribute)) ? ", COM-visible" : "") + ")");
            // The class is built here by loading the file from its path and creating the type by
            // reflection, with no registration and whether or not it is COM-visible; the
            // COM-visible mark is only printed. COM activation is unlike this: it finds a class
            // through its registration and reaches only COM-visible types.
            return Activator.CreateInstance(type, nonPublic: true);
        }

        static void Call(object target, string spec, TextWriter output)
        {
            int colon = spec.IndexOf(':');
            string name = colon < 0 ? spec : spec.Substring(0, colon);
            string[] given = colon < 0 ? new string[0] : spec.Substring(colon + 1).Split(',');
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            MethodInfo method = target.GetType().GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Count(IsPlain) == given.Length)
                ?? target.GetType().GetProperty(name, flags)?.GetMethod
                ?? throw new MissingMethodException(target.GetType().Name, name);
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            int next = 0;
            for (int p = 0; p < parameters.Length; p++)
            {
                Type t = parameters[p].ParameterType;
                if (t.IsByRef) continue;
                if (t == typeof(IntPtr)) values[p] = IntPtr.Zero;
                else if (t.IsInterface) values[p] = HostCallbacks.For(t, output);
                else values[p] = t.IsEnum ? Enum.Parse(t, given[next++]) : Convert.ChangeType(given[next++], t, System.Globalization.CultureInfo.InvariantCulture);
            }
            output.WriteLine("Call " + name + "(" + string.Join(", ", given) + ")");
            object result = method.Invoke(method.IsStatic ? null : target, values);
            var shown = parameters.Where(p => p.ParameterType.IsByRef).Select(p => p.Name + "=" + values[p.Position]).ToList();
            if (method.ReturnType != typeof(void)) shown.Insert(0, "returned " + (result ?? "null"));
            if (shown.Count > 0) output.WriteLine("  " + string.Join(", ", shown));
        }

        static bool IsPlain(ParameterInfo p) => !p.ParameterType.IsByRef && p.ParameterType != typeof(IntPtr) && !p.ParameterType.IsInterface;
    }

    /// <summary>
    /// The host's callback object for one interface and its newer versions beside it (IFoo2, IFoo3, ...), as a
    /// current host implements them: prints each call; results are the type's default.
    /// </summary>
    public class HostCallbacks : DispatchProxy
    {
        TextWriter output;

        public static object For(Type iface, TextWriter output)
        {
            var proxy = (HostCallbacks)DispatchProxy.Create(WithNewerVersions(iface), typeof(HostCallbacks));
            proxy.output = output;
            return proxy;
        }

        static Type WithNewerVersions(Type iface)
        {
            Type[] newer = Enumerable.Range(2, 8).Select(n => iface.Assembly.GetType(iface.FullName + n)).Where(t => t != null && t.IsInterface).ToArray();
            if (newer.Length == 0) return iface;
            TypeBuilder all = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("HostCallbacks"), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("HostCallbacks").DefineType("Host" + iface.Name, TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
            foreach (Type t in newer.Prepend(iface)) all.AddInterfaceImplementation(t);
            return all.CreateType();
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            output.WriteLine("  host " + method.DeclaringType.Name + "." + method.Name + "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a)) + ")");
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }
}
