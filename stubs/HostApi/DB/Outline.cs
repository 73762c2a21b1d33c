// Stand-in for the CAD host's data-model API: Outline, an axis-aligned box.
namespace Autodesk.Revit.DB
{
    public class Outline : APIObject
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; set; }

        public XYZ MaximumPoint { get; set; }

        public bool IsEmpty => MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z;

        public bool IsValidObject => true;

        /// <summary>Grows the box to hold the point.</summary>
        public void AddPoint(XYZ point)
        {
            MinimumPoint = new XYZ(System.Math.Min(MinimumPoint.X, point.X), System.Math.Min(MinimumPoint.Y, point.Y), System.Math.Min(MinimumPoint.Z, point.Z));
            MaximumPoint = new XYZ(System.Math.Max(MaximumPoint.X, point.X), System.Math.Max(MaximumPoint.Y, point.Y), System.Math.Max(MaximumPoint.Z, point.Z));
        }

        /// <summary>Scales the box about its centre.</summary>
        public void Scale(double scale)
        {
            XYZ centre = (MinimumPoint + MaximumPoint) * 0.5;
            MinimumPoint = centre + (MinimumPoint - centre) * scale;
            MaximumPoint = centre + (MaximumPoint - centre) * scale;
        }

        /// <summary>Whether the point lies in the box grown by the tolerance on every side.</summary>
        public bool Contains(XYZ point, double tolerance) =>
            point.X >= MinimumPoint.X - tolerance && point.X <= MaximumPoint.X + tolerance &&
            point.Y >= MinimumPoint.Y - tolerance && point.Y <= MaximumPoint.Y + tolerance &&
            point.Z >= MinimumPoint.Z - tolerance && point.Z <= MaximumPoint.Z + tolerance;
    }
}
