// Stand-in for the CAD host's data-model API: BoundingBoxXYZ.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ : APIObject
    {
        /// <summary>The box around the points; null when there are none.</summary>
        internal static BoundingBoxXYZ Around(IEnumerable<XYZ> points)
        {
            List<XYZ> list = points?.ToList();
            return list == null || list.Count == 0 ? null : new BoundingBoxXYZ
            {
                Min = new XYZ(list.Min(p => p.X), list.Min(p => p.Y), list.Min(p => p.Z)),
                Max = new XYZ(list.Max(p => p.X), list.Max(p => p.Y), list.Max(p => p.Z))
            };
        }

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
