// Stand-in for the steel host's geometry COM library: the creatable point-array class.
namespace DSCGEOMCOMLib
{
    public class Point3dArrayClass : Point3dArray
    {
    }
}
