using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;

namespace ModelBrowser
{
    /// <summary>
    /// Builds the addresses of the add-in's local pages (under its assembly folder's "resource"
    /// folder): the classic or UDA home page and the save-as page.
    /// </summary>
    public static class AddressHelper
    {
        internal const string ClassicHomePage = "index.html";
        internal const string UDAHomePage = "udabrowser.html";
        internal const string SaveAsPage = "saveas.html";
        internal const string LegacySaveAsPage = "saveascloudmodel.html";

        private static bool? s_useUDA;

        /// <summary>The UDA home page is on when the session's "CloudModel/UseUDAHomePage" setting is 1, until toggled.</summary>
        internal static bool UseUDAHomePage
        {
            get => s_useUDA ?? (s_useUDA = Application.ReadRevitIniInteger("CloudModel", "UseUDAHomePage", 0) == 1).Value;
            set => s_useUDA = value;
        }

        /// <summary>The folder the pages are read from.</summary>
        internal static string ResourceFolder { get; set; } =
            Path.Combine(Path.GetDirectoryName(typeof(AddressHelper).Assembly.Location) ?? "", "resource");

        public static void ToggleUDAOption()
        {
            UseUDAHomePage = !UseUDAHomePage;
        }

        public static string GetHomePageUrl()
        {
            return GetPageUrl(UseUDAHomePage ? UDAHomePage : ClassicHomePage);
        }

        public static bool IsLegacySaveAsCloudModelEnabled()
        {
            return Application.ReadRevitIniInteger("CloudModel", "LegacySaveAsCloudModel", 0) == 1;
        }

        /// <summary>
        /// The save-as page with the default model name and the page language in its query; the
        /// name is escaped, so any characters reach the page unchanged.
        /// </summary>
        public static string GetSaveAsPageUrl(string defaultModelName)
        {
            string page = GetPageUrl(IsLegacySaveAsCloudModelEnabled() ? LegacySaveAsPage : SaveAsPage);
            string language = ModelBrowserApplication.ProductInfo?.Language ?? "en";
            return page + "?modelName=" + Uri.EscapeDataString(defaultModelName ?? string.Empty) + "&lang=" + Uri.EscapeDataString(language);
        }

        private static string GetPageUrl(string page)
        {
            return new Uri(Path.Combine(ResourceFolder, page)).AbsoluteUri;
        }
    }
}
