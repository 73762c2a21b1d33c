// Stand-in for the CAD host's data-model API: LocationCurve, an element placed along a curve.
namespace Autodesk.Revit.DB
{
    public class LocationCurve : Location
    {
        private Curve m_curve;

        public LocationCurve(Curve curve) => m_curve = curve;

        public Curve Curve
        {
            get => m_curve;
            set
            {
                Curve old = m_curve;
                Element?.Modify(() => m_curve = old);
                m_curve = value;
            }
        }
    }
}
