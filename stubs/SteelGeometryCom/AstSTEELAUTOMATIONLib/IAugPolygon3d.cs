// Stand-in for the steel automation COM library's declaration of the geometry library's polygon interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface IAugPolygon3d : DSCGEOMCOMLib.IAugPolygon3d
    {
    }
}
