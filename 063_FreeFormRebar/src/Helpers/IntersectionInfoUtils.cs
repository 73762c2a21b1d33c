using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// Chains of intersection curves taken as one path.
    /// </summary>
    public static class IntersectionInfoUtils
    {
        public static List<Curve> GetCurves(this IList<IntersectionInfo> infos)
        {
            return infos.Select(i => i.CurveTrf).ToList();
        }

        public static double GetTotalLenght(this IList<IntersectionInfo> infos)
        {
            return infos.Sum(i => i.CurveTrf.Length);
        }

        /// <summary>The chain run the other way: the last curve first, each reversed.</summary>
        public static List<IntersectionInfo> GetReversedCurves(IList<IntersectionInfo> infos)
        {
            List<IntersectionInfo> reversed = new List<IntersectionInfo>();
            for (int i = infos.Count - 1; i >= 0; i--)
            {
                IntersectionInfo info = new IntersectionInfo(infos[i]);
                info.CurveTrf = infos[i].CurveTrf.CreateReversed();
                reversed.Add(info);
            }
            return reversed;
        }

        /// <summary>The point at the fraction of the chain's length, on the face of the curve it falls on.</summary>
        public static PointOnBar Evaluate(IList<IntersectionInfo> infos, double fraction, double totalLength)
        {
            double remaining = fraction * totalLength;
            for (int i = 0; i < infos.Count; i++)
            {
                double length = infos[i].CurveTrf.Length;
                if (remaining <= length || i == infos.Count - 1)
                {
                    double parameter = length > 0 ? System.Math.Min(1.0, System.Math.Max(0.0, remaining / length)) : 0;
                    return new PointOnBar(infos[i].CurveTrf.Evaluate(parameter, true), infos[i].FirstFace);
                }
                remaining -= length;
            }
            return null;
        }
    }
}
