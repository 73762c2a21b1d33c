// Stand-in for the steel automation COM library: the upper and lower seam of a weld.
namespace AstSTEELAUTOMATIONLib
{
    public enum eWeldSeam
    {
        kUpperSeam = 0,
        kLowerSeam = 1
    }
}
