// Stand-in for the steel automation COM library: weld surface shapes.
namespace AstSTEELAUTOMATIONLib
{
    public enum eWeldSurface
    {
        kSurfaceNone = 0,
        kSurfaceFlat = 1,
        kSurfaceConvex = 2,
        kSurfaceConcave = 3
    }
}
