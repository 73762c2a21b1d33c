// Stand-in for the CAD platform's data-model API: a solid (here a sphere of a radius at a position).
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Solid3d : Entity
    {
        public double Radius { get; private set; }

        public Geometry.Point3d Position { get; set; }

        public void CreateSphere(double radius) => Radius = radius;
    }
}
