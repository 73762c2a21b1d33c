// Stand-in for the CAD host's native UI framework services compiled into part 013: DebugWarnService, the in-house debug warnings (written to the error stream).
using System;

namespace UIFrameworkServices;

public static class DebugWarnService
{
    /// <summary>Records an in-house debug warning with its owner, date and source position.</summary>
    public static void warn(string message, string owner, string date, int line, string file) =>
        Console.Error.WriteLine($"Debug warning: {message}");
}
