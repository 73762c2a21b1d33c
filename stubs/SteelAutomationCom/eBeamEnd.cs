// Stand-in for the steel automation COM library: the eBeamEnd enumeration (values as the host's type library gives them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eBeamEnd
    {
        kBeamMiddle,
        kBeamStart,
        kBeamEnd
    }
}
