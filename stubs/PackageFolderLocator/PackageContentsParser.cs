// Stand-in for the app-store package library's folder locator (Autodesk.ExchangeStore.PackageContentsParser): where bundles are installed.
using System;
using System.IO;

namespace Autodesk.ExchangeStore
{
    public static class PackageContentsParser
    {
        /// <summary>The folder holding the vendor's folders for all users (ProgramData), or the one in PACKAGE_FOLDERS_ALL_USERS.</summary>
        public static string GetDedicatedAllUserParentFolder() =>
            Environment.GetEnvironmentVariable("PACKAGE_FOLDERS_ALL_USERS") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk");

        /// <summary>The all-users bundle folder: ApplicationPlugins in the all-users parent folder.</summary>
        public static string GetDedicatedAllUserFolder() => Path.Combine(GetDedicatedAllUserParentFolder(), "ApplicationPlugins");

        /// <summary>The folder holding the vendor's folders for the current user (roaming app data), or the one in PACKAGE_FOLDERS_CURRENT_USER.</summary>
        public static string GetDedicatedCurrUserParentFolder() =>
            Environment.GetEnvironmentVariable("PACKAGE_FOLDERS_CURRENT_USER") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk");

        /// <summary>The current user's bundle folder: ApplicationPlugins in the current user's parent folder.</summary>
        public static string GetDedicatedCurrUserFolder() => Path.Combine(GetDedicatedCurrUserParentFolder(), "ApplicationPlugins");
    }
}
