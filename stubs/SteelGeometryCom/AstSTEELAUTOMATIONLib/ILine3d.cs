// Stand-in for the steel automation COM library's declaration of the geometry library's ILine3d (the same COM interface, so geometry objects implement it).
namespace AstSTEELAUTOMATIONLib
{
    public interface ILine3d : DSCGEOMCOMLib.ILine3d
    {
    }
}
