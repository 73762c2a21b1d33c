using Autodesk.Revit.DB;

namespace RevitExtensionsTeltaLia
{
    public static class CurveLoopExtensions
    {
        /// <summary>Whether the loop can bound a planar element: it has curves, is closed and lies in one plane.</summary>
        public static bool IsCurveLoopValid(this CurveLoop curveLoop)
        {
            return curveLoop != null && curveLoop.NumberOfCurves() > 0 && !curveLoop.IsOpen() && curveLoop.HasPlane();
        }
    }
}
