public static partial class UDFHelper
{
    /// <summary>
    /// Handle the browser session keeps open while it runs; onBrowserShutdown closes it.
    /// </summary>
    private static unsafe void* th;

    /// <summary>
    /// The per-process folders under the secondary-session base, or null when the base does not
    /// exist yet.
    /// </summary>
    private static string[] getExistingSecondarySessionUDF()
    {
        var baseDir = secondarySessionUDFBase;
        return System.IO.Directory.Exists(baseDir) ? System.IO.Directory.GetDirectories(baseDir) : null;
    }
}
