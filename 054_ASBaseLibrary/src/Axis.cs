/*
 * Represents a line as an origin point and a direction vector, both held in objects the axis
 * creates and fills with setFrom, and intersects it with a plane or a beam body.
 */
using System;
using DSCGEOMCOMLib;
using AstSTEELAUTOMATIONLib;


namespace ASBaseLibrary
{
	public class Axis
	{
		private Point3d m_Origin;
		public Axis()
		{
			m_Origin = new Point3d();
			m_Direction = new Vector3d();
		}

		public Axis(Vector3d vDirection, Point3d pOrigin)
		{
			m_Origin = new Point3d();
			m_Direction = new Vector3d();
			m_Direction.setFrom(vDirection);
			m_Origin.setFrom(pOrigin);
		}
        private Vector3d m_Direction;
        public Vector3d Direction
        {
            get { return m_Direction; }
        }
        public Point3d Origin
        {
            get { return m_Origin; }
        }
		public Point3d IntersectWithPlane(plane TargetPlane)
		{
			// A new point is set from Origin and projected onto the plane along Direction, so the
			// projection is done on that point, not on the stored origin.
			Point3d fctReturn = new Point3d();
			fctReturn.setFrom(Origin);
			fctReturn.Project(TargetPlane, Direction);
			return fctReturn;
		}
		public bool IntersectWithBeam(IBeam TargetBody, ref Point3d ResultPoint, eBodyContext IntersectType = eBodyContext.kBodyNormal, bool Extended = true, bool InThisDirection = false)
		{
			try
			{
				// The result and ResultPoint come from GeometryHelpers; the defaults pass
				// kBodyNormal, Extended true and InThisDirection false.
				return GeometryHelpers.IntersectionOfAxisAndBody(Origin, Direction, TargetBody, ref ResultPoint, IntersectType, Extended, InThisDirection);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
	}
}
