using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using System.Collections.Generic;

namespace ZalviRo
{
    public class BoltGroup
    {
        //All of the paths associated with the bolts of the same "group" due to them being grouped 
        //by the orientation of Advance Steel
        private List<FilerObject> m_BoltGroup;
        private FilerObject m_ActualBolt;
        private Point3d m_pWeldPoint;
        private List<Curve3d> m_lstBoltCurves;
        private List<Point3d> m_ptTopPoints;//points that define the "top" most point on the top plane
        private List<Point3d> m_ptBtmPoints;//points that define the bottom most point on the Bottom Plane

        /// <summary>
        /// Contructor to initialize a bolt group, that contains the bolts in it 
        /// </summary>
        /// <param name="ActualBolt">the actual bolt that is being analyzed for creating the points </param>
        /// <param name="WeldPoint">the basepoint that defines the rest of the circles</param>
        /// <param name="MyCurves">the paths that define the bolt locations</param>
        public BoltGroup(ref FilerObject ActualBolt, Point3d WeldPoint, List<Curve3d> MyCurves)
        {
            m_ActualBolt = ActualBolt;
            // The caller's list is stored and trimmed in place, not copied, so the caller sees the
            // removal too.
            m_lstBoltCurves = MyCurves;
            // With 2 to 4 paths the last one is dropped, so a group of 2 keeps 1 and a group of 4
            // keeps 3. A group of 1 or of 5 or more is kept whole.
            if (m_lstBoltCurves.Count > 1 & m_lstBoltCurves.Count < 5)
            {
                //Fix block error where duplicate bolts are stagged
                m_lstBoltCurves.RemoveAt(m_lstBoltCurves.Count - 1);
            }
            m_pWeldPoint = WeldPoint;
            m_BoltGroup = new List<FilerObject>();
            // The bolt passed in is always the first member of the group.
            m_BoltGroup.Add(m_ActualBolt);
        }

        /// <summary>
        /// adds a bolt to the bolt group. Does this by adding one more bolt to the list of bolts
        /// </summary>
        public FilerObject AddPart
        {
            set
            {
                // A write-only property used as an add call: each assignment appends one bolt and
                // never replaces the list.
                m_BoltGroup.Add(value);
            }
        }

        /// <summary>
        /// adds a list of bolts to the bolt group. Does this by adding a list of bolts to the list of bolts
        /// </summary>
        public List<FilerObject> AddParts
        {
            set
            {
                // Each assignment appends the whole list to the group, so assigning the same list
                // twice duplicates its bolts.
                m_BoltGroup.AddRange(value);
            }
        }

        /// <summary>
        /// gets paths that define the bolt locations
        /// </summary>
        public List<Curve3d> Curves
        {
            get
            {
                return m_lstBoltCurves;
            }
        }

        /// <summary>
        /// gets or sets the basepoint that defines the rest of the circles
        /// </summary>
        public Point3d WeldPoint
        {
            get
            {
                return m_pWeldPoint;
            }
            set
            {
                m_pWeldPoint = value;
            }
        }

        /// <summary>
        /// Returns a list of FilerObjects that contain the bolt
        /// </summary>
        public List<FilerObject> GetBoltGroupObjects()
        {
            return m_BoltGroup;
        }

        /// <summary>
        /// Sets the top and bottom planes to use to calculate the top and bottom plane of the base plates
        /// </summary>
        /// <param name="TopPlane">Top Plane in the GCS 3dGeometry plane</param>
        /// <param name="BtmPlane">Bottom Plane in the GCS 3dGeometry plane</param>
        public void SetTopAndBtmPlanesOfBasePlate(Plane TopPlane, Plane BtmPlane)
        {
            m_ptTopPoints = Geometry.GetPointsAtPlane(TopPlane, m_lstBoltCurves);
            m_ptBtmPoints = Geometry.GetPointsAtPlane(BtmPlane, m_lstBoltCurves);
        }

        /// <summary>
        /// Is only valid after calling SetTopAndBtmPlanesOfBasePlate.
        /// </summary>
        /// <returns>The points where the plates would think the top plane is</returns>
        public List<Point3d> GetUpperPoints()
        {
            // Returns null until SetTopAndBtmPlanesOfBasePlate has been called.
            return m_ptTopPoints;
        }

        /// <summary>
        /// Is only valid after calling SetTopAndBtmPlanesOfBasePlate.
        /// </summary>
        /// <returns>the point where the bottom plate is</returns>
        public List<Point3d> GetLowerPoints()
        {
 
            // Returns null until SetTopAndBtmPlanesOfBasePlate has been called.
            return m_ptBtmPoints;
        }
    }
}
