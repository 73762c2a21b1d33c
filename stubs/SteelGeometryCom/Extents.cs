// Stand-in for the steel host's geometry COM library: an axis-aligned box given by its corners.
namespace DSCGEOMCOMLib
{
    public class Extents
    {
        public Point3d MinPoint { get; } = new Point3dClass();
        public Point3d MaxPoint { get; } = new Point3dClass();
    }
}
