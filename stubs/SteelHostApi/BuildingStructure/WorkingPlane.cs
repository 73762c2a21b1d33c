// Stand-in for the steel host's managed API: a work plane of a building structure (horizontal, at an altitude).
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class WorkingPlane : BuildingStructureItem
    {
        private double m_Altitude;
        private int m_LinkBehavior;

        public override eObjectType Type() => eObjectType.kWorkingPlane;

        public Plane GeomPlane => new Plane(m_Altitude, new Vector3d(0, 0, 1));

        public double getAltitude() => m_Altitude;

        public void setAltitude(double altitude) => m_Altitude = altitude;

        public bool horizontal() => true;

        /// <summary>0: follows the level along the world Z axis; 1: in the world XOY plane.</summary>
        public int WorkingPlaneLinkBehavior() => m_LinkBehavior;

        public void SetWorkingPlaneLinkBehavior(int behavior) => m_LinkBehavior = behavior;
    }
}
