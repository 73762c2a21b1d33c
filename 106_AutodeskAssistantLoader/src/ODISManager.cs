/*
 * Wraps the native odissdk.dll in a lazily created singleton that holds one SDK session id and a
 * per-PLC cache of install paths. InitializeODISSDK must run before GetInstallPath, which
 * otherwise returns null unless a path is already cached. UnloadODISSDK ends the session and
 * clears the id, so a later initialization can open a new one. Native strings returned through
 * IntPtr are copied into managed strings before the buffers go back to ReleaseMemory.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Autodesk.Assistant.Loader
{
    /// <summary>
    /// Singleton manager for ODIS SDK functionality.
    /// </summary>
    internal class ODISManager
    {
        // ODIS DLL import declarations
        [DllImport("odissdk.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
        private static extern int Initialize(
            [MarshalAs(UnmanagedType.LPStr)] string plc,
            [MarshalAs(UnmanagedType.LPStr)] string release,
            [MarshalAs(UnmanagedType.LPStr)] string language,
            [Out] out IntPtr sessionId
        );

        [DllImport("odissdk.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
        private static extern int Uninitialize([MarshalAs(UnmanagedType.LPStr)] string sessionId);

        [DllImport("odissdk.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
        private static extern int GetInstallPathForPLCAndRelease(
            [MarshalAs(UnmanagedType.LPStr)] string sessionId,
            [MarshalAs(UnmanagedType.LPStr)] string plc,
            [MarshalAs(UnmanagedType.LPStr)] string release,
            [Out] out IntPtr installPath
        );

        /// <summary>
        /// Frees a buffer the SDK allocated, such as the session id or an install path, so callers
        /// must copy the string out first.
        /// </summary>
        [DllImport("odissdk.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
        private static extern int ReleaseMemory(
            [MarshalAs(UnmanagedType.LPStr)] string sessionId,
            [In][Out] ref IntPtr memory
        );

        #region Singleton Pattern

        /// <summary>
        /// Lazy's default thread-safe mode builds exactly one instance, on first access to
        /// Instance.
        /// </summary>
        private static readonly Lazy<ODISManager> s_instance = new Lazy<ODISManager>(() => new ODISManager());
        internal static ODISManager Instance => s_instance.Value;

        #endregion

        /// <summary>
        /// Null until Initialize gets a session from the SDK, and null again after UnloadODISSDK.
        /// </summary>
        private string m_sessionId;
        /// <summary>
        /// Keyed by PLC only: the language code and session are not part of the key, and entries
        /// survive UnloadODISSDK.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> m_plcToPath = new ConcurrentDictionary<string, string>();


        #region Constructors

        // Private constructor to prevent direct instantiation
        private ODISManager()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// API to initialize ODIS SDK.
        /// </summary>
        internal void InitializeODISSDK(string plc, string languageCode)
        {
            Initialize(plc, languageCode);
        }

        /// <summary>
        /// API to uninitialize the ODIS SDK.
        /// </summary>
        internal void UnloadODISSDK()
        {
            if (!string.IsNullOrEmpty(m_sessionId))
            {
                Uninitialize(m_sessionId);
                m_sessionId = null;
            }
        }

        /// <summary>
        /// Gets the install path for the specific PLC.
        /// </summary>
        internal string GetInstallPath(string plc, string languageCode)
        {
            // Check if already cached
            if (m_plcToPath.TryGetValue(plc, out string cachedPath))
            {
                return cachedPath;
            }

            // The cache is checked before the session, so a cached path is returned even when no
            // session is open.
            if (string.IsNullOrEmpty(m_sessionId) || string.IsNullOrEmpty(plc))
            {
                return null;
            }

            // Get version
            var version = GetRevitVersion();
            int result = GetInstallPathForPLCAndRelease(m_sessionId, plc, version, out IntPtr installPathPtr);

            if (installPathPtr != IntPtr.Zero)
            {
                // Copied before ReleaseMemory, which frees the native buffer this pointer refers
                // to.
                string installPath = Marshal.PtrToStringAnsi(installPathPtr);
                ReleaseMemory(m_sessionId, ref installPathPtr); // Release the pointer memory

                if (string.IsNullOrEmpty(installPath))
                {
                    return null;
                }

                // Cache the result
                m_plcToPath.TryAdd(plc, installPath);
                return installPath;
            }

            return null;
        }
        /// <summary>
        /// Extracts Revit version from executing assembly.
        /// </summary>
        internal static string GetRevitVersion()
        {
            var revitExecutableAssembly = Assembly.GetExecutingAssembly();
            var fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(revitExecutableAssembly.Location);
            // Uses the file major part of the assembly containing this code, offset by 2000: a
            // major part of 25 gives "2025".
            return (2000 + fileVersionInfo.FileMajorPart).ToString();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initializes the ODIS SDK. Can be called multiple times.
        /// </summary>
        private void Initialize(string plc, string languageCode)
        {
            // An existing session makes this return early, so repeated calls keep the first PLC
            // and language code.
            if (!string.IsNullOrEmpty(m_sessionId))
            {
                return;
            }

            // Get version and create session ID
            var version = GetRevitVersion();

            Initialize(plc, version, languageCode, out IntPtr sessionId);
            // sessionId stays Zero when the SDK gives none, leaving m_sessionId null so later
            // GetInstallPath calls return null.
            if (sessionId != IntPtr.Zero)
            {
                m_sessionId = Marshal.PtrToStringAnsi(sessionId);
                ReleaseMemory(m_sessionId, ref sessionId); // Release the pointer memory
            }
        }

        #endregion
    }
}
