// Stand-in for the steel automation COM library's declaration of the geometry library's IPoint3d (the same COM interface, so geometry objects implement it).
namespace AstSTEELAUTOMATIONLib
{
    public interface IPoint3d : DSCGEOMCOMLib.IPoint3d
    {
    }
}
