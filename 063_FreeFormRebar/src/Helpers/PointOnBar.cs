using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// A point of a bar's path (world coordinates) and the face it runs on.
    /// </summary>
    public class PointOnBar
    {
        public PointOnBar(XYZ point, FreeFormFace face)
        {
            XYZ = point;
            FreeFormFace = face;
        }

        public XYZ XYZ { get; set; }

        public FreeFormFace FreeFormFace { get; set; }

        /// <summary>The point projected on its face, with the face normal there.</summary>
        public XYZ ProjectOnSurface(out XYZ normalTrf)
        {
            return FreeFormFace.ProjectPointOnSurface(XYZ, out normalTrf);
        }

        /// <summary>The given number of points spread evenly along the intersection curve, both ends included.</summary>
        public static List<PointOnBar> TesselateIntersection(IntersectionInfo info, int count)
        {
            List<PointOnBar> points = new List<PointOnBar>();
            for (int i = 0; i < count; i++)
            {
                double parameter = count > 1 ? (double)i / (count - 1) : 0;
                points.Add(new PointOnBar(info.CurveTrf.Evaluate(parameter, true), info.FirstFace));
            }
            return points;
        }
    }
}
