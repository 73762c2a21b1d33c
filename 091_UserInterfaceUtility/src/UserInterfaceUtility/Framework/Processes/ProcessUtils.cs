/*
 * Starts external processes with Process.Start, either from a file name with optional arguments
 * and window flags or from a ProcessStartInfo the caller builds.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;

namespace UserInterfaceUtility.Framework.Processes
{
    /// <summary>
    /// Provides several utility functions for starting processes.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
    public static class ProcessUtils
    {
        public static Process ProcessStart(string fileName, string arguments = null, bool useShellExecute = true, bool createNoWindow = true)
        {
          var psi = new ProcessStartInfo();
            {
                psi.UseShellExecute = useShellExecute;
                psi.CreateNoWindow = createNoWindow;
                psi.FileName = fileName;
                // Null, empty or whitespace arguments leave Arguments unset.
                if (!string.IsNullOrWhiteSpace(arguments))
                    psi.Arguments = arguments;
            };

            return Process.Start(psi);
        }

        public static Process ProcessStart(ProcessStartInfo psi)
        {
            // This overload overwrites the caller's UseShellExecute setting with true on the
            // passed-in object before starting it.
            psi.UseShellExecute = true;
            return Process.Start(psi);
        }
    }
}
