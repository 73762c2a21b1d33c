// Stand-in for the steel host's managed API: geometric tolerances.
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Tol
    {
        public Tol(double equalPoint, double equalVector)
        {
            EqualPoint = equalPoint;
            EqualVector = equalVector;
        }

        public double EqualPoint { get; }
        public double EqualVector { get; }
    }
}
