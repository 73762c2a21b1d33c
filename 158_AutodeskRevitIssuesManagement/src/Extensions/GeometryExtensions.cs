/*
 * Turns a coordinate array of two or three doubles into a wrapped Revit XYZ point.
 */
using System;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;

namespace Autodesk.Revit.Issues.Management.Extensions
{
    public static class GeometryExtensions
    {
        private const int CoordinateLength2d = 2;
        private const int CoordinateLength3d = 3;

        public static IXYZ ToXyz(this double[] coordinates)
        {
            if (coordinates == null)
                throw new ArgumentNullException(nameof(coordinates));

            // Any length other than 2 or 3 is rejected; a null array throws ArgumentNullException
            // first.
            if (coordinates.Length < CoordinateLength2d || coordinates.Length > CoordinateLength3d)
                throw new ArgumentException("The coordinates must contain either two (2D) or three (3D) point values", nameof(coordinates));

            // A 2D input gets z = 0, so {1.5, 2} becomes (1.5, 2, 0), while {1, 2, 3} keeps z = 3.
            var z = coordinates.Length == CoordinateLength2d ? 0 : coordinates[2];

            return new XYZAdapter(new global::Autodesk.Revit.DB.XYZ(coordinates[0], coordinates[1], z));
        }
    }
}
