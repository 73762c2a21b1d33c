// Stand-in for the steel automation COM library's declaration of the geometry library's IVector3d (the same COM interface, so geometry objects implement it).
namespace AstSTEELAUTOMATIONLib
{
    public interface IVector3d : DSCGEOMCOMLib.IVector3d
    {
    }
}
