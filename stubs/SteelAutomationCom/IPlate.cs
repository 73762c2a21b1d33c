// Stand-in for the steel automation COM library: the interface of a plate.
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IPlate : IEqualPartObject
    {
        double Thickness { get; }
        PlateContourNotch addPlateContourNotch(Role role, int side, AugPolygon3d contour);
        PlateContourNotch addPlateCircularContourNotch(Role role, int side, IVector3d normal, IPoint3d centre, double radius);
        PlateFillet addFillet(double radius, eFilletTypes kind, int corner);
    }
}
