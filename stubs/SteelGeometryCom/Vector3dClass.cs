// Stand-in for the steel host's geometry COM library: the creatable vector class.
namespace DSCGEOMCOMLib
{
    public class Vector3dClass : Vector3d
    {
    }
}
