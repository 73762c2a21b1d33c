// Stand-in for the CAD host's data-model API: LocationPoint, an element placed at a point.
namespace Autodesk.Revit.DB
{
    public class LocationPoint : Location
    {
        private XYZ m_point;

        public LocationPoint(XYZ point) => m_point = point;

        public XYZ Point
        {
            get => m_point;
            set
            {
                XYZ old = m_point;
                Element?.Modify(() => m_point = old);
                m_point = value;
            }
        }
    }
}
