// Stand-in for the CAD platform's data-model API: a point entity.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class DBPoint : Entity
    {
        public DBPoint(Geometry.Point3d position)
        {
            Position = position;
        }

        public Geometry.Point3d Position { get; set; }
    }
}
