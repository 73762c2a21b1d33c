// Stand-in for the steel automation COM library: the eHoleType enumeration (values as the host's type library gives them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eHoleType
    {
        kHole = 1,
        kSlottedHole = 2,
        kCounterSunk = 3,
        kBlindHole = 4,
        kThreadHole = 5,
        kSunkBolt = 6,
        kPunchMark = 7
    }
}
