// Stand-in for the CAD host's data-model API: BoundingBoxXYZ.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ : APIObject
    {
        public bool Enabled { get; set; }

        /// <summary>Whether the model point lies in the box (its transform applied).</summary>
        public bool IsPointInside(XYZ point)
        {
            XYZ p = Transform.Inverse.OfPoint(point);
            return p.X >= Min.X && p.X <= Max.X && p.Y >= Min.Y && p.Y <= Max.Y && p.Z >= Min.Z && p.Z <= Max.Z;
        }

        public XYZ Min { get; set; } = XYZ.Zero;

        public XYZ Max { get; set; } = XYZ.Zero;

        public Transform Transform { get; set; } = Transform.Identity;
    }
}
