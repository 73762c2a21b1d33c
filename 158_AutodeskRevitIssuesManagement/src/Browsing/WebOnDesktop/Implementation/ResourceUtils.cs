/*
 * Reads an embedded resource of the executing assembly by manifest name and returns its whole
 * text.
 */
using System.IO;
using System.Reflection;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Implementation;

[ExcludeFromCodeCoverage]
internal class ResourceUtils
{
    public static string LoadEmbededResource(string id)
    {
        var assembly = Assembly.GetExecutingAssembly();
        // An unknown name gives a null stream, which the StreamReader constructor rejects with
        // ArgumentNullException.
        using var stream = assembly.GetManifestResourceStream(id);
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }
}
