// Stand-in for the steel host's geometry COM library: the creatable plane class.
namespace DSCGEOMCOMLib
{
    public class planeClass : plane
    {
    }
}
