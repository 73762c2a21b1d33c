// Stand-in for the CAD host's data-model API: the bars a rebar server hands back (shared by RebarCurvesData and RebarTrimExtendData).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    internal sealed class BarGeometryList
    {
        internal readonly List<IList<Curve>> Bars = new List<IList<Curve>>();

        /// <summary>A bar is taken when it has curves and each curve starts where the one before ends.</summary>
        internal RebarFreeFormValidationResult Add(IEnumerable<Curve> curves)
        {
            List<Curve> bar = curves?.ToList() ?? new List<Curve>();
            if (bar.Count == 0) return RebarFreeFormValidationResult.NoCurves;
            for (int i = 1; i < bar.Count; i++)
                if (!bar[i - 1].GetEndPoint(1).IsAlmostEqualTo(bar[i].GetEndPoint(0), 1.0e-6))
                    return RebarFreeFormValidationResult.CurvesNotContinuous;
            Bars.Add(bar);
            return RebarFreeFormValidationResult.Success;
        }
    }
}
