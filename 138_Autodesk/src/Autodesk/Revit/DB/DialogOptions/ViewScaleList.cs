using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.DialogOptions
{
    /// <summary>The view scales a new view's dialog offers, with their display strings.</summary>
    internal static class ViewScaleList
    {
        internal static readonly int[] Scales = { 1, 2, 5, 10, 20, 25, 50, 100, 200, 500, 1000 };

        internal static IList<int> GetScales() => Scales.ToList();

        internal static IList<string> GetStrings() => Scales.Select(s => "1 : " + s).ToList();

        internal static int IndexOf(int scale) => System.Array.IndexOf(Scales, scale) is int i && i >= 0 ? i : System.Array.IndexOf(Scales, 100);
    }
}
