namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    /// <summary>
    /// Accumulates timing statistics for buffer regeneration
    /// </summary>
    internal static class DirectContext3DProfile
    {
        /// <summary>
        /// Add and Take share this lock so a Take never returns a half-updated set of totals.
        /// </summary>
        private static readonly object s_lock = new object();

        // Whether or not profiling is enabled
        internal static bool Enabled;

        // Tracks the number of regenerations
        private static int s_regenerated;

        // Tracks the total regeneration time
        private static double s_milliseconds;

        // Tracks the total number of processed vertices
        private static long s_vertices;

        /// <summary>
        /// Adds one regeneration to the statistics
        /// </summary>
        /// <param name="milliseconds">The time the regeneration took</param>
        /// <param name="vertices">The number of vertices processed</param>
        internal static void Add(double milliseconds, int vertices)
        {
            // All three counters change together under the lock so the totals stay consistent with
            // each other.
            lock (s_lock)
            {
                s_regenerated++;
                s_milliseconds += milliseconds;
                s_vertices += vertices;
            }
        }

        /// <summary>
        /// Returns the collected statistics and resets them
        /// </summary>
        /// <returns>The number of regenerations, the total time and the total vertices</returns>
        internal static (int, double, long) Take()
        {
            // Read and reset happen atomically; an Add arriving between them cannot be lost.
            lock (s_lock)
            {
                // Totals are returned as of this call, then cleared so the next Take reports only
                // later regenerations.
                var result = (s_regenerated, s_milliseconds, s_vertices);
                s_regenerated = 0;
                s_milliseconds = 0.0;
                s_vertices = 0L;
                return result;
            }
        }
    }
}
