using System.IO;
using System.Reflection;
using System.Resources;

namespace Autodesk.Revit.WebUI.Oui.Scripts;

/// <summary>
/// Static utilities for loading and parsing OUI host scripts
/// </summary>
public static class OuiScriptUtilities
{
    private static readonly Assembly _assembly = typeof(OuiScriptUtilities).Assembly;
    /// <summary>
    /// Resource names are prefixed with this namespace, so script files must sit in the matching
    /// folder for their names to resolve.
    /// </summary>
    private static readonly string _namespace = typeof(OuiScriptUtilities).Namespace!;

    /// <summary>
    /// Loads and parses the contents of an script file with the specified name 
    /// </summary>
    /// <param name="scriptName">name of script</param>
    /// <returns>string with script contents, or null of could not be found</returns>
    internal static string GetScriptContents(string scriptName)
    {
        return GetScriptContents(_assembly, _namespace, scriptName);
    }

    /// <summary>
    /// Loads and parses the contents of an script resource with the specified namespaceName
    /// and scriptName from the specified assembly 
    /// </summary>
    /// <param name="assembly">Assembly object of assembly that contains the script</param>
    /// <param name="namespaceName">namespace of script resource</param>
    /// <param name="scriptName">name of script resource</param>
    /// <returns>string with script contents, or null of could not be found</returns>
    public static string GetScriptContents(Assembly assembly, string namespaceName, string scriptName)
    {
        // Example: "Autodesk.Revit.WebUI.Oui.Scripts.OuiHostUtilities.js"; the name is case
        // sensitive.
        string resourceName = namespaceName + "." + scriptName;
        // A null assembly gives null, the same as a missing resource.
        using var stream = assembly?.GetManifestResourceStream(resourceName);
        if (stream is null)
            return null;

        // The reader takes its encoding from the byte order mark and falls back to UTF-8.
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }
}
