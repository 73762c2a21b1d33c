using System.Diagnostics;
using AddInJournalClient;

namespace Autodesk.Revit.Addin.FormaAnalysisUI;

/// <summary>
/// Timing lines of the daylight potential analysis, journalled (and mirrored to the debug channel) only
/// while the debug mode "DaylightPotentialProfiling" is set.
/// </summary>
internal static class DaylightPerf
{
    private static bool? s_enabled;

    internal static bool Enabled =>
        s_enabled ??= Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("DaylightPotentialProfiling");

    /// <summary>Also receives each line, when set.</summary>
    internal static Action<string> Mirror { get; set; }

    /// <summary>A running stopwatch, or null while profiling is off.</summary>
    internal static Stopwatch Start() => Enabled ? Stopwatch.StartNew() : null;

    internal static double Elapsed(Stopwatch watch) => watch?.Elapsed.TotalMilliseconds ?? 0;

    internal static string Ms(double milliseconds) => $"{milliseconds:0.0}ms";

    internal static string Ms(Stopwatch watch) => Ms(Elapsed(watch));

    internal static void Line(string line)
    {
        if (!Enabled)
            return;
        JournalWriter.WriteComment("DaylightPerf " + line);
        Mirror?.Invoke(line);
    }

    internal static void Count(string name, int count) => Line($"{name}={count}");

    internal static Scope Span(string name) => new Scope(name, Start());

    /// <summary>Journals the time from its start to its disposal.</summary>
    internal sealed class Scope(string name, Stopwatch watch) : IDisposable
    {
        public void Dispose()
        {
            if (watch != null)
                Line($"{name} {Ms(watch)}");
        }
    }
}
