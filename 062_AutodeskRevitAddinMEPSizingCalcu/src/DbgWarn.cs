using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// Debug helper that warns (via PostInHouseDbgWarn) and returns a fallback value.
/// </summary>
internal static class DbgWarn
{
    /// <summary>
    /// The caller's member name, file and line are filled in by the compiler, so callers pass only
    /// the fallback, message, name and date.
    /// </summary>
    internal static T AndReturn<T>(T fallback, string message,
        string name, string date,
        [CallerMemberName] string caller = "",
        [CallerFilePath]   string file   = "",
        [CallerLineNumber] int    line   = 0)
    {
        // The member name is prefixed to the message, and the line and file are forwarded so the
        // warning points at the call site.
        Application.PostInHouseDbgWarn($"[{caller}] {message}", name, date, line, file);
        return fallback;
    }
}
