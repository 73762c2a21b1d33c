/*
 * Decides whether a loaded assembly counts as a Revit core assembly: it must sit in the same
 * directory as the running assembly and carry an attribute whose type full name matches
 * RevitCoreAssemblyAttribute.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.CoreAssembly;

namespace AddInLoader;

internal static class AssemblyUtils
{
    internal static bool IsRevitCoreAssembly(this Assembly assembly)
    {
        try
        {
            if ( assembly.CustomAttributes == null )
            {
                return false;
            }

            // Only directories are compared, so any assembly beside this one passes this step
            // whatever its file name.
            var executing = Assembly.GetExecutingAssembly().Location;
            var executingDirectory = Path.GetDirectoryName(executing);
            var assemblyDirectory = Path.GetDirectoryName(assembly.Location);
            if ( !string.Equals(executingDirectory, assemblyDirectory, StringComparison.OrdinalIgnoreCase) )
            {
                return false;
            }

            // Matching by full name, case-insensitively, also accepts an attribute type loaded
            // from a different copy of its defining assembly.
            return assembly.CustomAttributes.Any(attribute =>
            {
                return string.Equals(attribute.AttributeType.FullName, typeof(RevitCoreAssemblyAttribute).FullName,
                    StringComparison.OrdinalIgnoreCase);
            });
        }
        catch
        {
            // Any exception while reading the location or attributes yields false rather than
            // reaching the caller.
            return false;
        }
    }
}
