// Stand-in for the steel automation COM library: weld preparation (execution) types.
namespace AstSTEELAUTOMATIONLib
{
    public enum eWeldSeamExecType
    {
        kExecNone = 0,
        kExecAllAround = 1
    }
}
