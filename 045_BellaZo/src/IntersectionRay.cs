/*
 * Casts a straight segment through a beam's solid body and keeps the points where it crosses,
 * ordered by distance from the segment's start. A caller constructs it with a beam and an optional
 * resolution and reach, then calls IntersectWith for each ray. Hits are then read through the
 * indexer, GetFirst, GetLast, GetHitPointArray or the Z-extreme properties. IntersectWith fills
 * two parallel stores: the MyPoint list used for Z queries and the point array used for index
 * queries. Assigning a new beam empties both.
 */
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using static Autodesk.AdvanceSteel.Modeler.BodyContext;
using System.Collections.Generic;

using System.Linq;

namespace BellaZo
{

    public class IntersectionRay
    {

        /// <summary>
        /// With this constructor the resolution stays at kNormal.
        /// </summary>
        public IntersectionRay(Beam IntBody, double MinVectorDistance, double MaxVectorDistance)
        {
            m_eResolution = eBodyContext.kNormal;
            // The list must exist before IntersectionBody is assigned, because that setter clears
            // it.
            m_LstPoints = new List<MyPoint>();
            m_Min = 100;
            m_Max = 100;
            IntersectionBody = IntBody;
            SetTolerance(MinVectorDistance, MaxVectorDistance);
        }
        /// <summary>
        /// With this constructor the reach stays at the default of 100 along the ray in each
        /// direction.
        /// </summary>
        public IntersectionRay(Beam IntBody, eBodyContext Res)
        {
            m_eResolution = eBodyContext.kNormal;
            m_LstPoints = new List<MyPoint>();
            m_Min = 100;
            m_Max = 100;

            IntersectionBody = IntBody;
            BodyResolution = Res;

        }
        public IntersectionRay(Beam IntBody, eBodyContext Res, double MinVectorDistance, double MaxVectorDistance)
        {
            m_eResolution = eBodyContext.kNormal;
            m_LstPoints = new List<MyPoint>();
            m_Min = 100;
            m_Max = 100;

            IntersectionBody = IntBody;
            BodyResolution = Res;
            IntersectionBody = IntBody;
            SetTolerance(MinVectorDistance, MaxVectorDistance);
        }

        public Beam IntersectionBody
        {

            set
            {
                m_IntersectionObject = value;
                m_HitPoints = null;
                m_LstPoints.Clear();
            }
        }
        public eBodyContext BodyResolution
        {

            set
            {
                m_eResolution = value;
            }
        }
        /// <summary>
        /// Both values scale RayDirection as given, so with a direction of length 2 a reach of 100
        /// covers 200 units.
        /// </summary>
        public void SetTolerance(double MinVectorDistance, double MaxVectorDistance)
        {
            m_Min = MinVectorDistance;
            m_Max = MaxVectorDistance;
        }
        public bool IntersectWith(Point3d RayPoint, Vector3d RayDirection, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)] ref int HitPointCount)
        {
            bool IsIntersecting = false;
            Point3d NewMinPoint;
            Point3d NewMAXPoint;
            Vector3d MinDirection;
            Vector3d MaxDirection;
            NewMinPoint = new Point3d(RayPoint);
            NewMAXPoint = new Point3d(RayPoint);
            MinDirection = new Vector3d(RayDirection);
            MaxDirection = new Vector3d(RayDirection);
            // The segment runs from RayPoint minus m_Min times the direction to RayPoint plus
            // m_Max times it; for example RayPoint (0,0,0), direction (0,0,1) and the defaults
            // give (0,0,-100) to (0,0,100).
            MinDirection *= -m_Min;
            MaxDirection *= m_Max;
            NewMinPoint.Add(MinDirection);
            NewMAXPoint.Add(MaxDirection);
            var ln = new Line3d();
            ln.Set(NewMinPoint, NewMAXPoint);
            // Hit points are stored for the body at the chosen resolution; a body that has not
            // been set makes this call fail. Hits of an earlier ray are dropped first.
            m_LstPoints.Clear();
            IsIntersecting = m_IntersectionObject.GetModeler(m_eResolution).IntersectWith(ln, out m_HitPoints);
            if (IsIntersecting == true)
            {
                foreach (Point3d pt in m_HitPoints)
                {
                    // Distances are measured from the segment's start, not from RayPoint: with the
                    // segment above, hits at z=20 and z=-50 get 120 and 50, so the z=-50 hit comes
                    // first.
                    m_LstPoints.Add(new MyPoint(pt, pt.DistanceTo(NewMinPoint)));
                }
                m_LstPoints = m_LstPoints.OrderBy(pta => pta.Distance).ToList();
                // The array is rebuilt from the sorted list, so index 0 is the hit nearest the
                // segment's start.
                m_HitPoints = m_LstPoints.Select(ptz => ptz.Point).ToArray();
            }
            HitPointCount = m_HitPoints.Count();

            return IsIntersecting;
        }
        [System.Runtime.CompilerServices.IndexerName("GetHitPoint")]
        public Point3d this[int PointIndex]
        {
            get
            {
                // Out-of-range indexes, including -1, return null instead of throwing.
                if (PointIndex < 0 || m_HitPoints.Count() <= PointIndex)
                {
                    return null;

                }

                return m_HitPoints[PointIndex];

            }
        }
        /// <summary>
        /// Returns the stored array itself, which is null after the body is set until an
        /// intersection has been run.
        /// </summary>
        public Point3d[] GetHitPointArray
        {
            get
            {
                return m_HitPoints;
            }

        }
        /// <summary>
        /// Among hits with equal Z, the one nearest the segment's start wins, since
        /// OrderByDescending keeps the distance order of ties.
        /// </summary>
        public Point3d GetHighestZPoint
        {
            get
            {
                // Z order comes from the list of hits, not the distance-ordered array; with no
                // hits First throws.
                return m_LstPoints.OrderByDescending(Ptx => Ptx.ZValue).ToList().First().Point;

            }

        }

        public Point3d GetLowestZPoint
        {
            get
            {
                // Takes the last element of the descending Z order, the lowest Z; ties go to the
                // hit farthest from the segment's start.
                return m_LstPoints.OrderByDescending(Ptx => Ptx.ZValue).ToList().Last().Point;

            }

        }

        public Point3d GetFirst
        {
            get
            {
                // Returns the hit nearest the segment's start, or null when there are no hits.
                return this[0];

            }

        }
        public Point3d GetLast
        {
            get
            {
                // With no hits the index is -1, which the indexer turns into null.
                return this[m_HitPoints.Count() - 1];
            }

        }

        private Beam m_IntersectionObject;
        private eBodyContext m_eResolution;
        private List<MyPoint> m_LstPoints;
        private Point3d[] m_HitPoints = null;

        private double m_Min;
        private double m_Max;

        /// <summary>
        /// Pairs a hit with its distance from the segment's start and its Z value, both fixed at
        /// construction.
        /// </summary>
        private class MyPoint
        {
            public MyPoint(Point3d ThePoint, double Distance)
            {
                m_Point = ThePoint;
                m_Distance = Distance;
                m_ZValue = ThePoint.z;
            }
            public Point3d Point
            {
                get { return m_Point; }

            }
            public double Distance
            {
                get { return m_Distance; }

            }
            public double ZValue
            {
                get { return m_ZValue; }

            }

            private Point3d m_Point;
            private double m_Distance;
            private double m_ZValue;

        }


    }


}
