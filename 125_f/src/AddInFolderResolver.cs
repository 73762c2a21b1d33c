using System;
using System.IO;
using System.Reflection;

/// <summary>
/// What each namespace's AssemblyResolveScope does when the runtime cannot find an assembly while
/// an add-in loads: look for it, by simple name, in the add-in's own folder.
/// </summary>
internal static class AddInFolderResolver
{
    private static readonly string[] Extensions = { ".dll", ".exe" };

    /// <summary>
    /// The assembly <paramref name="args"/> asks for, loaded from <paramref name="addinDir"/>;
    /// null when the folder does not hold it, so the runtime goes on to report the failure.
    /// </summary>
    internal static Assembly Resolve(string addinDir, ResolveEventArgs args)
    {
        if (string.IsNullOrEmpty(addinDir) || string.IsNullOrEmpty(args?.Name))
            return null;
        string simpleName = new AssemblyName(args.Name).Name;
        foreach (string extension in Extensions)
        {
            string candidate = Path.Combine(addinDir, simpleName + extension);
            if (File.Exists(candidate))
                return Assembly.LoadFrom(candidate);
        }
        return null;
    }
}
