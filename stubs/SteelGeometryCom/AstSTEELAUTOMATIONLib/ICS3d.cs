// Stand-in for the steel automation COM library's declaration of the geometry library's ICS3d (the same COM interface, so geometry objects implement it).
namespace AstSTEELAUTOMATIONLib
{
    public interface ICS3d : DSCGEOMCOMLib.ICS3d
    {
    }
}
