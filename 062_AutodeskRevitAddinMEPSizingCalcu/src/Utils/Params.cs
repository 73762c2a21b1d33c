/*
 * Reads double-valued built-in parameters from a Revit element, returning AsDouble values in Revit
 * internal units. When the parameter is absent or has no value, Require logs a warning with the
 * caller's member, file and line and returns 0.0, while TryRead returns null.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Utils;

internal static class Params
{
    public static double Require(
        Element elem,
        BuiltInParameter bip,
        [CallerMemberName]   string caller = "",
        [CallerFilePath]     string file   = "",
        [CallerLineNumber]   int    line   = 0)
    {
        var p = elem.get_Parameter(bip);
        if (p is null || !p.HasValue)
        {
            // The 0.0 fallback looks the same as a real zero, so use TryRead where that difference
            // matters.
            return DbgWarn.AndReturn(
                0.0,
                $"Missing parameter {bip} on element {elem.Id.Value}",
                caller: caller, file: file, line: line);
        }

        return p.AsDouble();
    }

    public static double? TryRead(Element elem, BuiltInParameter bip)
    {
        var p = elem.get_Parameter(bip);

        if (p is null || !p.HasValue)
        {
            return null;
        }

        return p.AsDouble();
    }
}
