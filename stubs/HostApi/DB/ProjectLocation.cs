// Stand-in for the CAD host's data-model API: ProjectLocation, the document's placement in shared coordinates.
namespace Autodesk.Revit.DB
{
    public class ProjectLocation : Instance
    {
        private ProjectPosition m_position = new ProjectPosition(0, 0, 0, 0);

        public ProjectPosition GetProjectPosition(XYZ point) => m_position;

        public void SetProjectPosition(XYZ point, ProjectPosition position) => m_position = position;

        /// <summary>Internal to shared coordinates: turned by the angle about Z, then moved by the position.</summary>
        public Transform GetTransform() => GetTotalTransform();
        public SiteLocation GetSiteLocation() => Document?.SiteLocation;

        public override Transform GetTotalTransform()
        {
            Transform rotation = Transform.CreateRotationAtPoint(XYZ.BasisZ, m_position.Angle, XYZ.Zero);
            rotation.Origin = new XYZ(m_position.EastWest, m_position.NorthSouth, m_position.Elevation);
            return rotation;
        }
    }
}
