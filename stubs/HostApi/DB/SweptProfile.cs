// Stand-in for the CAD host's data-model API: SweptProfile, the profile a family instance is swept with and the curve it follows.
namespace Autodesk.Revit.DB
{
    public class SweptProfile : APIObject
    {
        private readonly Curve m_drivingCurve;

        public SweptProfile(Curve drivingCurve) => m_drivingCurve = drivingCurve;

        public Curve GetDrivingCurve() => m_drivingCurve;
    }
}
