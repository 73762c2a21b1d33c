// Stand-in for the CAD platform's data-model API: a line entity.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Line : Entity
    {
        public Line(Geometry.Point3d start, Geometry.Point3d end)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public Geometry.Point3d StartPoint { get; set; }
        public Geometry.Point3d EndPoint { get; set; }
    }
}
