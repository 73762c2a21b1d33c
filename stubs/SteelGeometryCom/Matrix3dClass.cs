// Stand-in for the steel host's geometry COM library: the creatable matrix class.
namespace DSCGEOMCOMLib
{
    public class Matrix3dClass : Matrix3d
    {
    }
}
