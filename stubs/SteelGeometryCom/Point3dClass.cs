// Stand-in for the steel host's geometry COM library: the creatable point class.
namespace DSCGEOMCOMLib
{
    public class Point3dClass : Point3d
    {
    }
}
