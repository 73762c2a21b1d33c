// Stand-in for the CAD host's native core compiled into part 138: the static initializers that run when the module
// loads. They register each public type's creator by its proxy type, the proxy type of each public type, and the
// wrapper creators of the add-in interfaces.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Proxy;

internal static class NativeStaticInitializers
{
    private static readonly string[] s_proxyNamespaces =
    {
        "Autodesk.Revit.Proxy.UI", "Autodesk.Revit.Proxy.UI.Events", "Autodesk.Revit.Proxy.UI.Selection", "Autodesk.Revit.Proxy.UI.Mechanical",
        "Autodesk.Revit.Proxy.UI.Plumbing", "Autodesk.Revit.Proxy.UI.Electrical", "Autodesk.Revit.Proxy.DB.DialogOptions",
    };

    [ModuleInitializer]
    internal static unsafe void Run()
    {
        Assembly[] assemblies = { typeof(Module1).Assembly, typeof(PublicAPIRuntimeMap).Assembly };
        foreach (MethodInfo method in typeof(Module1).GetMethods(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (method.Name.EndsWith("_Creator", StringComparison.Ordinal) && method.GetParameters().Length == 1 && method.ReturnType == typeof(object))
            {
                // {Public}_{Proxy}_Creator makes the public object of a proxy of type {Proxy}.
                string[] parts = method.Name.Split('_');
                Type proxyType = assemblies.SelectMany(a => s_proxyNamespaces.Select(ns => a.GetType(ns + "." + parts[parts.Length - 2]))).FirstOrDefault(t => t != null);
                if (proxyType != null)
                    Module1.RegisterRuntimeMap(null, proxyType, (PublicAPICreator)method.CreateDelegate(typeof(PublicAPICreator)));
            }
            else if ((method.Name.EndsWith("_Register", StringComparison.Ordinal) || method.Name.StartsWith("Init", StringComparison.Ordinal) && method.Name.EndsWith("WrapperCreator", StringComparison.Ordinal)) && method.GetParameters().Length == 0)
            {
                try
                {
                    method.Invoke(null, null);
                }
                catch (TargetInvocationException e) when (e.InnerException is System.IO.FileNotFoundException or TypeLoadException)
                {
                    // A type whose desktop framework is not installed here has no map.
                }
            }
        }
    }
}
