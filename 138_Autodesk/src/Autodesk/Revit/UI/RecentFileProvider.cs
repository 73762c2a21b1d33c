using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class RecentFileProvider : IDisposable
    {
        internal RecentFileProviderProxy m_proxy;

        internal RecentFileProvider(object proxy)
        {
            m_proxy = proxy as RecentFileProviderProxy;
        }

        internal RecentFileProviderProxy getProxy() => m_proxy;

        /// <summary>The folder new local models are saved to: the session's setting, else the user's documents folder.</summary>
        public static string GetDefaultLocalSavingFolder()
        {
            string folder = Autodesk.Revit.ApplicationServices.Application.ReadRevitIniString("Directories", "ProjectPath");
            return string.IsNullOrEmpty(folder) ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : folder;
        }

        /// <summary>Whether the session's settings turn the recent-files page off (an entry of 1).</summary>
        public static bool IsRecentFilePageDisabled() =>
            Autodesk.Revit.ApplicationServices.Application.ReadRevitIniInteger("Misc", "DisableRecentFilesPage", 0) == 1;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
