// Stand-in for the steel automation COM library: the eProfRefAxis enumeration (values as the host's type library gives them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eProfRefAxis
    {
        kUpperLeft = 0,
        kUpperSys = 1,
        kUpperRight = 2,
        kMidLeft = 3,
        kSysSys = 4,
        kMidRight = 5,
        kLowerLeft = 6,
        kLowerSys = 7,
        kLowerRight = 8,
        kContourCenter = 9,
        kUpperWeb = 101,
        kSysWeb = 104,
        kLowerWeb = 107
    }
}
