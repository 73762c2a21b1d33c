using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// An axis-aligned box grown point by point; empty (null corners) until the first point.
    /// </summary>
    public class BoundingBox
    {
        public XYZ Min { get; private set; }

        public XYZ Max { get; private set; }

        public void AddPoint(XYZ point)
        {
            Min = Min == null ? point : new XYZ(System.Math.Min(Min.X, point.X), System.Math.Min(Min.Y, point.Y), System.Math.Min(Min.Z, point.Z));
            Max = Max == null ? point : new XYZ(System.Math.Max(Max.X, point.X), System.Math.Max(Max.Y, point.Y), System.Math.Max(Max.Z, point.Z));
        }
    }
}
