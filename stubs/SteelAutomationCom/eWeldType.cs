// Stand-in for the steel automation COM library: weld seam types.
namespace AstSTEELAUTOMATIONLib
{
    public enum eWeldType
    {
        kNoWeld = 0,
        kFilletWeld = 1,
        kButtWeld = 2
    }
}
