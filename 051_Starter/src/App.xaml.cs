/*
 * Sets the default UI culture from the stored language, then runs startup checks and kills its own
 * process as soon as one fails. A launch from AS also needs at least one available version and no
 * existing migration log folder.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using MigrationCore;

namespace Starter
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // The application exits once its last open window closes.
            ShutdownMode = ShutdownMode.OnLastWindowClose;
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            // Runs before the checks so the culture is already set when any window is created.
            LocalizeUI();

            if (!Utilities.SetCurrentVersionContent())
                Process.GetCurrentProcess().Kill();
            if (!VersionManager.DetectCurrentVersionKeys())
                Process.GetCurrentProcess().Kill();

            if (VersionManager.IsStartedFromAS())
            {
                if (new VersionManager().GetAvailableVersions().Count == 0)
                    Process.GetCurrentProcess().Kill();
                if (Directory.Exists(VersionManager.GetMigrationLogPath(false)))
                    Process.GetCurrentProcess().Kill();
            }
        }
        private void LocalizeUI()
        {
            // Applies to threads that have not set their own UI culture.
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = new System.Globalization.CultureInfo(VersionManager.GetCurrentUILanguage());
        }
    }
}
