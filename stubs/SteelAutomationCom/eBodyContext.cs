// Stand-in for the steel automation COM library: the eBodyContext enumeration (values as the host's type library gives them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eBodyContext
    {
        kBodyNormal,
        kBodyDetailed,
        kBodyHull,
        kBodyUnNotched,
        kBodyNotchedHullBox,
        kBodySymbol,
        kBodyCollision,
        kBodyDetailing,
        kbodyExactDetailing,
        kBodyOverviewDetailing,
        kBodyOverviewDetailingExact,
        kBodyGTENormal,
        kBodyGTEDetailed,
        kBodyNC,
        kBodyUnNotchedHullBox
    }
}
