// Stand-in for the CAD host's data-model API: ClosestPointsPairBetweenTwoCurves, where two curves come nearest.
namespace Autodesk.Revit.DB
{
    public class ClosestPointsPairBetweenTwoCurves : APIObject
    {
        internal ClosestPointsPairBetweenTwoCurves(XYZ onFirst, double parameterOnFirst, XYZ onSecond, double parameterOnSecond)
        {
            XYZPointOnFirstCurve = onFirst;
            ParameterOnFirstCurve = parameterOnFirst;
            XYZPointOnSecondCurve = onSecond;
            ParameterOnSecondCurve = parameterOnSecond;
        }

        public XYZ XYZPointOnFirstCurve { get; }

        public double ParameterOnFirstCurve { get; }

        public XYZ XYZPointOnSecondCurve { get; }

        public double ParameterOnSecondCurve { get; }

        public double Distance => XYZPointOnFirstCurve.DistanceTo(XYZPointOnSecondCurve);
    }
}
