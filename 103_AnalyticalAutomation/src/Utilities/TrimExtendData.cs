/*
 * Describes one element end taking part in a trim or extend: the element Id, its geometry, the end
 * index and two flags. The constructor reads the element's physical curve from its location curve
 * or, for a grid, from the grid curve. It then calls Update, which builds Plane at the chosen end
 * of the geometry. GetDirection gives the curve's direction on a projection plane, pointing away
 * from a given point. TrimExtendDataPair relies on Plane and GetDirection to measure angles.
 * Dispose releases PhysicalCurve and Plane but never Geometry.
 */
using System;
using System.Linq;
using System.Runtime;

using Autodesk.Revit.DB;

using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

using Color = Autodesk.Revit.DB.Color;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Point = Autodesk.DesignScript.Geometry.Point;
using Arc = Autodesk.DesignScript.Geometry.Arc;

using ProtoGeometry = Autodesk.DesignScript.Geometry;
using Revit.GeometryConversion;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;

namespace AnalyticalAutomation.Utilities
{
    // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
    using Geometry = Autodesk.DesignScript.Geometry.Geometry;

    /// <summary>
    /// Describes trim-extend data
    /// </summary>
    internal class TrimExtendData: IDisposable
    {
        bool disposedValue;
        public TrimExtendData(ElementId id, Geometry geometry, int end, bool isReadOnly  = false, bool hasAssociation = false)
        {
            Id = id;
			Geometry = geometry;
            End = end;
            IsReadOnly = isReadOnly;
            HasAssociation = hasAssociation;
            // When the Id doesn't resolve, or the element has neither a location curve nor a grid
            // curve, PhysicalCurve stays null and the later steps use the geometry alone.
            Element element = RevitShared.Document.GetElement(id);
            if(element is not null)
            {
                var locCurve = element.Location as LocationCurve;
                if(locCurve is not null)
                {
					var curve = locCurve.Curve;
                    if(curve != null)
                    {
                        PhysicalCurve = curve.ToProtoType(true);
                    }
				}
				else
				{
					var grid = element as Grid;
					if(grid is not null)
					{
						var gridCurve = grid.Curve;
						if(gridCurve is not null)
						{
							PhysicalCurve = gridCurve.ToProtoType(true);
						}
					}
				}
			}

			// With null geometry Update returns at once and Plane stays null, which makes
			// TrimExtendDataPair throw.
			this.Update(this.Geometry);
		}
        public ElementId Id { get; private set; }
        public Plane Plane { get; private set; }
        public Geometry Geometry { get; private set; }
		/// <summary>
		/// Set only in the constructor and never replaced afterwards.
		/// </summary>
		public Curve? PhysicalCurve { get; }
        public bool IsReadOnly { get; private set; }

        public bool HasAssociation { get; private set; }
        public int End { get; private set; }

		public Vector? GetDirection(Plane projPlane, Point? point)
		{
			if (projPlane is null || point is null || this.PhysicalCurve is null)
				return null;

			using Autodesk.DesignScript.Geometry.Point p1 = PhysicalCurve.StartPoint;
			using Autodesk.DesignScript.Geometry.Point p2 = PhysicalCurve.EndPoint;
			using Autodesk.DesignScript.Geometry.Point p3 = p1.ProjectOnPlane(projPlane);
			using Autodesk.DesignScript.Geometry.Point p4 = p2.ProjectOnPlane(projPlane);
			using Autodesk.DesignScript.Geometry.Vector v = p3.AsVector();
			using Autodesk.DesignScript.Geometry.Point p = p4.Subtract(v);
			using Autodesk.DesignScript.Geometry.Vector v1 = p.AsVector();
			// p4 − p3 is the projected start-to-end vector. For example, with the start at (0,0),
			// the end at (10,0) and the point at (9,1), d1 ≈ 9.06 is greater than d2 ≈ 1.41, so
			// dir flips from (1,0) to (−1,0) and points away from the point.
			Autodesk.DesignScript.Geometry.Vector dir = v1.Normalized();
			double d1 = point.DistanceTo(p3);
			double d2 = point.DistanceTo(p4);
			if (MathComparisonUtils.IsGreaterThan(d1, d2))
				dir = dir.Reverse();

			// Returned without disposal, so the caller owns the vector.
			return dir;
		}

		public void Update(Geometry geometry)
		{
            if (geometry is null)
                return;

            this.Geometry= geometry;

			// End counts from the physical curve's start (0) or end (1); if the geometry runs the
			// other way, the index used on the geometry is swapped.
			int nend = GetEndAlignedWithCurve(this.PhysicalCurve, geometry, this.End);
			var p = geometry.GetDefaultPoint(nend);
            var norm = geometry.GetDefaultNormal(nend);
            // For arcs, the normal comes from the arc, not from the geometry.
            if (this.PhysicalCurve is Arc arc)
                norm = arc.GetDefaultNormal(nend);

            // For structural framing, a normal that isn't vertical is replaced by its cross
            // product with Z, which turns the plane a quarter turn about Z; e.g. a normal of
            // (1,0,0) becomes (0,−1,0).
            if (this.Id != null && RevitShared.Document.GetElement(this.Id) is Element element && element.Category.BuiltInCategory.ToString() == "OST_StructuralFraming")
            {
				using var vecZ = Vector.ZAxis();
                if (!norm.IsAlmostParallel(vecZ))
				{
                    norm = norm.Cross(vecZ).Normalized();
					using var pl = Autodesk.DesignScript.Geometry.Plane.ByOriginNormal(p, vecZ);
					norm = norm.ProjectVec(pl);
				}

            }

            // Plane keeps its previous value if the point or the normal is missing.
            if (p != null && norm != null) 
			    this.Plane = Autodesk.DesignScript.Geometry.Plane.ByOriginNormal(p, norm);

            p?.Dispose();
			norm?.Dispose();
		}

		public static int GetEndAlignedWithCurve(Curve? physicalCurve, Geometry geometry, int desiredEnd)
		{
			int result = desiredEnd;

			if (physicalCurve is null)
			{
				return result;
			}

			// The distance test is made only for end indexes 0 and 1; any other value is returned
			// as given.
			using var p = geometry.GetDefaultPoint(desiredEnd);
			var norm = geometry.GetDefaultNormal(-1);
			if (physicalCurve is Arc arc)
				norm = arc.GetDefaultNormal(-1);
			var vecZ = Vector.ZAxis();
			// A normal along Z would make the cross product zero, so Y is used instead.
			if (norm.IsAlmostParallel(vecZ))
				vecZ = Vector.YAxis();

			using var vecX = norm.Cross(vecZ);
			using var vecTargetDir = vecX.Normalized();
			using var vecTargetY = vecX.Cross(norm);
			using var vecTargetZ = vecTargetY.Normalized();

			using var pt1 = physicalCurve.StartPoint;
			using var pt2 = physicalCurve.EndPoint;
			// With the normal (1,0,0), vecX is (0,−1,0) and the plane normal is (0,0,1), so the
			// end point drops to the curve start's height before the distances are compared.
			using var pl = Autodesk.DesignScript.Geometry.Plane.ByOriginNormal(pt1, vecTargetZ);
			using var pt3 = p.ProjectOnPlane(pl);
			double d1 = pt3.DistanceTo(pt1);
			double d2 = pt3.DistanceTo(pt2);
			// For example, a desired end of 0 whose projected point lies nearer the curve's end
			// point returns 1.
			if(desiredEnd == 0 && MathComparisonUtils.IsLessThan(d2,d1))
				result = 1;
			else if (desiredEnd == 1 && MathComparisonUtils.IsLessThan(d1,d2))
				result = 0;

			vecZ.Dispose();
			norm.Dispose();

			return result;
		}

		protected virtual void Dispose(bool disposing)
		{
			// disposedValue makes repeated calls harmless.
			if(!disposedValue)
			{
				if(disposing)
				{
					PhysicalCurve?.Dispose();
					Plane?.Dispose();
				}
				disposedValue = true;
			}
		}

		/// <summary>
		/// method to release reference to the Autodesk.DesignScript.Geometry.Geometry objects to avoid later GC issues
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
