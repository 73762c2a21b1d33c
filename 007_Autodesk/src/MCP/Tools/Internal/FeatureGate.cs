/*
 * Lets a feature run only until today's UTC date, packed as year*10000 + month*100 + day, passes
 * Threshold, so Verify is true on or before that stamp.
 */
using System.Runtime.CompilerServices;

namespace Autodesk.MCP.Tools.Internal;

internal static class FeatureGate
{
    private const int Threshold = 20280501;
    private const bool GateEnabled = true;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Verify() => !CheckCondition();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool CheckCondition()
    {
        DateTime now = DateTime.UtcNow;
        int stamp = now.Year * 10000 + now.Month * 100 + now.Day;

        return stamp > Threshold;
    }
}
