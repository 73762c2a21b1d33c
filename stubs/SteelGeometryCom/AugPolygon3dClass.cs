// Stand-in for the steel host's geometry COM library: the creatable polygon class.
namespace DSCGEOMCOMLib
{
    public class AugPolygon3dClass : AugPolygon3d
    {
    }
}
