// Stand-in for the steel host's managed roots library: screen-resolution scaling of dialog positions.
using System.Drawing;

namespace Autodesk.AdvanceSteel.DotNetRoots
{
    public static class AstDpi
    {
        /// <summary>The screen resolution the host runs at (96 is 100 %).</summary>
        public static double Dpi { get; set; } = 96;

        public static Point Scale(Point p) => new Point((int)System.Math.Round(p.X * Dpi / 96), (int)System.Math.Round(p.Y * Dpi / 96));
    }
}
