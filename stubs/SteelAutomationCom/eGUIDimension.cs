// Stand-in for the steel automation COM library: the eGUIDimension enumeration (values as the host's type library gives them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eGUIDimension
    {
        kStandard,
        kBig,
        kCustom
    }
}
