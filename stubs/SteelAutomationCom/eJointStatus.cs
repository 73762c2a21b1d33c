// Stand-in for the steel automation COM library: the result of a joint design check (results are joined with |).
namespace AstSTEELAUTOMATIONLib
{
    public enum eJointStatus
    {
        kSuccess = 0,
        kError = 1,
        kNotChecked = 2
    }
}
