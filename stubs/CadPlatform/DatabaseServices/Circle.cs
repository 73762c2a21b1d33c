// Stand-in for the CAD platform's data-model API: a circle entity.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Circle : Entity
    {
        public Circle(Geometry.Point3d center, Geometry.Vector3d normal, double radius)
        {
            Center = center;
            Normal = normal;
            Radius = radius;
        }

        public Geometry.Point3d Center { get; set; }
        public Geometry.Vector3d Normal { get; set; }
        public double Radius { get; set; }
    }
}
