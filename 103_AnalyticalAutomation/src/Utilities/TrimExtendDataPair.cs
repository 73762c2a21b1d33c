/*
 * Pairs two trim-extend ends and computes the angle between them once, in the constructor. If the
 * two planes intersect, the angle is taken between each end's direction on a plane normal to the
 * intersection line, each pointing away from the line's start point. If either direction is
 * missing, the angle between the planes is used instead. If the planes don't intersect and their
 * normals are almost parallel, the angle is 180.
 */
using System;
using System.Runtime;

using Autodesk.Revit.DB;

using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

using Color = Autodesk.Revit.DB.Color;
using Line = Autodesk.DesignScript.Geometry.Line;

using ProtoGeometry = Autodesk.DesignScript.Geometry;
using Revit.GeometryConversion;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;

namespace AnalyticalAutomation.Utilities
{
    /// <summary>
    /// Class, which holds trim-extend data for pair of objects and calculated angle between them
    /// </summary>
    internal class TrimExtendDataPair
    {
        public TrimExtendDataPair(TrimExtendData first, TrimExtendData second)
        {
            Item1 = first;
            Item2 = second;

            if (Item1 is null)
            {
                throw new ArgumentNullException(nameof(Item1));
            }
            if (Item2 is null)
            {
                throw new ArgumentNullException(nameof(Item2));
            }
            // Both planes are required because every angle below is derived from them.
            if (Item1.Plane is null)
            {
                throw new ArgumentNullException(nameof(Item1.Plane));
            }
            if (Item2.Plane is null)
            {
                throw new ArgumentNullException(nameof(Item1.Plane));
            }

            using (Line? intLine = Item1.Plane.IntersectPlane(Item2.Plane))
            {
                if (intLine is not null)
                {
					using var p1 = intLine.StartPoint;
					using var p2 = intLine.Direction;
					// The cut plane passes through the line's start and is normal to the line, so
					// each direction is measured across the intersection.
					using var pl = Autodesk.DesignScript.Geometry.Plane.ByOriginNormal(p1, p2);
                    using Vector? dir = Item1.GetDirection(pl, p1);
                    using Vector? other = Item2.GetDirection(pl, p1);
                    if (dir is not null && other is not null)
                    {
                        // Each direction points away from p1, so two ends meeting in a straight
                        // run give about 180 degrees.
                        Angle = dir.AngleWithVector(other);
                    }
                    else
                    {
                        // This fallback applies when an element has no physical curve, because
                        // GetDirection then returns null.
                        Angle = Item1.Plane.GetAngleBetweenPlane(Item2.Plane);
                    }

                    return;
                }

				using var p1n = Item1.Plane.Normal;
				using var p2n = Item2.Plane.Normal;
				if (p1n.IsAlmostParallel(p2n))
                {
                    // With no intersection line and almost parallel normals, the planes are
                    // treated as parallel and the angle is fixed at 180.
                    Angle = 180;
                    return;
                }
                // This case is reached only when the planes don't intersect but their normals
                // aren't almost parallel.
                Angle = Item1.Plane.GetAngleBetweenPlane(Item2.Plane);
            }
        }

        public TrimExtendData Item1 { get; set; }
        public TrimExtendData Item2 { get; set; }

        public double Angle { get; private set; }
    }
}
