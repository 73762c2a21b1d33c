/*
 * Returns the full text of a resource embedded in the executing assembly.
 */
using System.Reflection;
using System.IO;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation
{
    class ResourceUtils
    {
        public static string LoadEmbededResource(string id)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // An unknown id gives a null stream, which the StreamReader constructor rejects.
            using (Stream stream = assembly.GetManifestResourceStream(id))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
