/*
 * Builds relative Uri values; an absolute path string makes the constructor throw.
 */
using System;

namespace Autodesk.ExtendedProperties
{
    internal static class URI
    {
        internal static Uri Relative(string path)
        {
            return new Uri(path, UriKind.Relative);
        }
    }
}
