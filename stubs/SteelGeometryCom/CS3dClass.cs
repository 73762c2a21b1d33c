// Stand-in for the steel host's geometry COM library: the creatable coordinate-system class.
namespace DSCGEOMCOMLib
{
    public class CS3dClass : CS3d
    {
    }
}
