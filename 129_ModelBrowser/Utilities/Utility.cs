using System;
using System.IO;
using System.Reflection;

namespace Autodesk.RevitApplicationHome.Utilities
{
    public static class Utility
    {
        /// <summary>
        /// The folder of the calling add-in's assembly, where its web pages and resources lie.
        /// </summary>
        public static string GetAssemblyFolder()
        {
            string location = Assembly.GetCallingAssembly().Location;
            string path = Uri.UnescapeDataString(new UriBuilder(location).Path);
            return Path.GetDirectoryName(path);
        }
    }
}
