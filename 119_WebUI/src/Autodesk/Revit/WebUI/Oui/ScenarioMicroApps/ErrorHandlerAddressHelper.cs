/*
 * Builds a file URL for an error page stored under Addins/ModelBrowser/resource next to the
 * executing assembly, with an optional errorType query value. The path is cached after it is first
 * computed, and it is rebuilt whenever the cached file no longer exists.
 */
using System;
using System.Reflection;
using System.IO;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps

{
    internal static class ErrorHandlerAddressHelper
    {
        private static string s_cachedErrorHandlerPath = null;

        private static string GetAssemblyFolder()
        {
            // Location goes through UriBuilder and is unescaped, so escaped characters such as %20
            // become plain path characters before the directory is taken.
            var url = new UriBuilder(Assembly.GetExecutingAssembly().Location).Path;
            var decodedFilePath = Uri.UnescapeDataString(url);
            return Path.GetDirectoryName(decodedFilePath);
        }

        private static string GetErrorHandlerPath()
        {
            // The cache is used only while the file exists; if the page is missing, every call
            // rebuilds the same path.
            if (!String.IsNullOrEmpty(s_cachedErrorHandlerPath) && File.Exists(s_cachedErrorHandlerPath))
            {
                return s_cachedErrorHandlerPath;
            }

            string assemblyFolder = GetAssemblyFolder();
            string path = Path.Combine(assemblyFolder, "Addins", "ModelBrowser", "resource", "errorhandler.html");
            s_cachedErrorHandlerPath = path;

            return path;
        }

        public static string GetErrorHandlerPageUrl()
        {
            string path = GetErrorHandlerPath();
            Uri uri = new Uri(path);
            return uri.AbsoluteUri;
        }

        public static string GetErrorHandlerPageUrlWithErrorType(string errorType)
        {
            string baseUrl = GetErrorHandlerPageUrl();
            // Escaping stops spaces or & in the value from breaking the query; for example, "dns
            // failed" becomes dns%20failed.
            string encodedErrorType = Uri.EscapeDataString(errorType);
            return $"{baseUrl}?errorType={encodedErrorType}";
        }

        public static bool ErrorHandlerPageExists()
        {
            string path = GetErrorHandlerPath();
            return File.Exists(path);
        }
    }
}
