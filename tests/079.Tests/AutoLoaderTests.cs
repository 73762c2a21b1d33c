/*
 * Starts the AutoLoader with a per-test temp folder as the current-user add-ins location and a
 * subfolder that doesn't exist as the all-users location. The host's manifest-loading hook is
 * replaced with a lambda that parses each manifest and records the FullClassName of every item, so
 * a load can be seen without starting any class. Files dropped into the folder are picked up
 * later, so the tests run pending external events until the recorded list or the journal shows the
 * outcome. Dispose shuts the loader down, clears the static hook and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.RevitAddIns;
using Xunit;

namespace AutoLoader.Tests
{
    public class AutoLoaderTests : IDisposable
    {
        /// <summary>
        /// The Guid suffix gives every test instance its own folder.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "079-tests-" + Guid.NewGuid().ToString("N"));
        private readonly Application m_application = new Application();
        private readonly AutoLoader m_loader = new AutoLoader();
        private readonly List<string> m_loaded = new List<string>();

        public AutoLoaderTests()
        {
            Directory.CreateDirectory(m_folder);
            m_application.CurrentUserAddinsLocation = m_folder;
            m_application.AllUsersAddinsLocation = Path.Combine(m_folder, "missing");
            // The host's loader: reads the manifest and records the classes it would start.
            UIApplication.AddInManifestLoader = file =>
            {
                RevitAddInManifest manifest = AddInManifestUtility.GetRevitAddInManifest(file);
                m_loaded.AddRange(manifest.Items.Select(i => i.FullClassName));
            };
            // OnStartup runs after the hook is set, so any load it triggers goes through the
            // recording lambda.
            Assert.Equal(Result.Succeeded, m_loader.OnStartup(new UIControlledApplication(m_application)));
        }

        public void Dispose()
        {
            m_loader.OnShutdown(new UIControlledApplication(m_application));
            UIApplication.AddInManifestLoader = null;
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// A minimal manifest with one Application add-in; className fills Name, Assembly and
        /// FullClassName, and each call gets a new AddInId.
        /// </summary>
        private static void WriteManifest(string path, string className) => File.WriteAllText(path,
            $"<RevitAddIns><AddIn Type=\"Application\"><Name>{className}</Name><Assembly>{className}.dll</Assembly>" +
            $"<AddInId>{Guid.NewGuid()}</AddInId><FullClassName>{className}</FullClassName><VendorId>V</VendorId></AddIn></RevitAddIns>");

        /// <summary>Runs the host's pending external events until the watcher has queued <paramref name="count"/> paths' loads.</summary>
        private int RunPendingUntil(Func<bool> done)
        {
            var uiApplication = new UIApplication(m_application);
            int ran = 0;
            // At most 100 rounds of 50 ms, about 5 seconds; returns the number of events run,
            // which is 0 if done is already true at the first check.
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(50);
                ran += ExternalEvent.RunPending(uiApplication);
            }
            return ran;
        }

        [Fact]
        public void ManifestDroppedIntoWatchedFolderIsLoaded()
        {
            WriteManifest(Path.Combine(m_folder, "Dropped.addin"), "Dropped.App");

            // At least one event must have run, so the load arrives through an external event and
            // not directly from the folder change.
            Assert.True(RunPendingUntil(() => m_loaded.Count > 0) > 0);
            Assert.Equal(new[] { "Dropped.App" }, m_loaded);
        }

        [Fact]
        public void FailedLoadIsJournaledAndOthersStillLoad()
        {
            // Wraps the recording hook: Broken.addin throws before anything is recorded, while
            // other files pass through to it.
            Action<string> host = UIApplication.AddInManifestLoader;
            UIApplication.AddInManifestLoader = file =>
            {
                if (file.EndsWith("Broken.addin")) throw new InvalidOperationException("bad manifest");
                host(file);
            };
            File.WriteAllText(Path.Combine(m_folder, "Broken.addin"), "<RevitAddIns/>");
            WriteManifest(Path.Combine(m_folder, "Good.addin"), "Good.App");

            // Waits for both the good load and the journal entry, since the two files may be
            // handled in either order; the assertions below fail if the wait times out.
            RunPendingUntil(() => m_loaded.Count > 0 && m_application.Journal.Any(j => j.Contains("Broken.addin")));
            Assert.Equal(new[] { "Good.App" }, m_loaded);
            // The journal line must carry both the full path of the broken file and the
            // exception's message.
            Assert.Contains(m_application.Journal, j => j.Contains("Can't load addin: " + Path.Combine(m_folder, "Broken.addin")) && j.Contains("bad manifest"));
        }
    }
}
