// Stand-in for the steel automation COM library: the eProfCommonData enumeration (values as the host's type library gives them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eProfCommonData
    {
        kProfHeight = 1,
        kWidth = 2,
        kWeb = 3,
        kFlange = 4,
        kRadiusWeb = 5,
        kRadiusFlange = 6,
        kFlangeWx1 = 7,
        kFlangeWx2 = 8,
        kFlangeWy1 = 9,
        kFlangeWy2 = 10,
        kFlangeWy3 = 11,
        kEx = 12,
        kEy = 13,
        kExWeb = 14,
        kRadiusInner = 15,
        kFlangeBottom = 16,
        kWidthBottom = 17,
        ePCgpeIz = 18
    }
}
