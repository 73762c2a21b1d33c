using System;
using System.IO;
using System.Threading;
using System.Windows;
using Autodesk.RevitApplicationHome.Utilities;

namespace ModelBrowser
{
    internal static class LocalStorageSnapshotStore
    {
        /// <summary>
        /// Snapshot filename. Stored under the user's
        /// LocalApplicationData, namespaced by version so two Revit
        /// releases don't fight over the same file.
        /// </summary>
        private const string SnapshotFileName = "localStorage.json";
        /// <summary>
        /// The product version is appended to this prefix to form the mutex name.
        /// </summary>
        private const string MutexNamePrefix = "Local\\Autodesk.Revit.ModelBrowser.LocalStorageSnapshot.";
        private const string UnknownProductVersion = "unknown";
        private const int MutexTimeoutMilliseconds = 2000;

        /// <summary>
        /// Returns the last snapshot we wrote, or an empty string if it
        /// hasn't been written yet.
        /// </summary>
        internal static string Read()
        {
            try
            {
                string path = GetSnapshotFilePath();
                return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
            }
            catch (IOException)
            {
                // The snapshot is only a best-effort resume hint. If Revit's
                // local app data is unavailable or temporarily locked, the
                // page can still boot with a blank localStorage object.
                return string.Empty;
            }
            catch (UnauthorizedAccessException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Persists a JSON snapshot of localStorage entries.
        /// </summary>
        internal static void Write(string json)
        {
            // A null or empty snapshot leaves the existing file untouched instead of wiping it.
            if (string.IsNullOrEmpty(json))
                return;
            try
            {
                string path = GetSnapshotFilePath();
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                // The mutex name carries the same sanitized version as the folder, so only writers
                // of the same snapshot file serialize against each other. The "Local\" prefix
                // limits it to the current session.
                using (Mutex mutex = new Mutex(false, MutexNamePrefix + GetProductVersion()))
                {
                    bool acquired = false;
                    try
                    {
                        try
                        {
                            // AbandonedMutexException means this thread now owns the mutex even
                            // though the previous holder exited without releasing it, so the write
                            // proceeds and the finally block must still release it.
                            acquired = mutex.WaitOne(MutexTimeoutMilliseconds);
                        }
                        catch (AbandonedMutexException)
                        {
                            acquired = true;
                        }
                        // If another process holds the lock for longer than two seconds, this
                        // write is dropped rather than blocking the caller.
                        if (!acquired)
                            return;
                        // Write-then-rename gives us atomic-ish semantics: a
                        // partial File.WriteAllText would otherwise leave
                        // the file in an unparseable state.
                        string tempPath = path + ".tmp";
                        File.WriteAllText(tempPath, json);
                        File.Move(tempPath, path, overwrite: true);
                    }
                    finally
                    {
                        // ReleaseMutex is only called after a successful or abandoned acquire,
                        // because releasing a mutex this thread does not own throws.
                        if (acquired)
                            mutex.ReleaseMutex();
                    }
                }
            }
            catch (IOException)
            {
                // Persistence is best-effort; never let an I/O failure
                // surface as an unhandled exception in the UI thread.
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (WaitHandleCannotBeOpenedException)
            {
            }
        }

        /// <summary>
        /// Sandbox folder: <c>%LOCALAPPDATA%\Autodesk\Revit\ModelBrowser\&lt;version&gt;\</c>.
        /// </summary>
        private static string GetSnapshotFilePath()
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(root, "Autodesk", "Revit", "ModelBrowser", GetProductVersion(), SnapshotFileName);
        }

        private static string GetProductVersion()
        {
            var version = ModelBrowserApplication.ProductInfo?.ProductVersion;
            if (string.IsNullOrEmpty(version))
            {
                return UnknownProductVersion;
            }

            // Version text becomes a folder name, so every character that is invalid in a file
            // name becomes '_', for example "2025/1" becomes "2025_1".
            foreach (var invalidChar in Path.GetInvalidFileNameChars())
            {
                version = version.Replace(invalidChar, '_');
            }
            return version;
        }
    }
}
