// Stand-in for the steel automation COM library: the eFilletTypes enumeration (values as the host's type library gives them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eFilletTypes
    {
        kFillet_Convex,
        kFillet_Concav,
        kFillet_Undefined
    }
}
