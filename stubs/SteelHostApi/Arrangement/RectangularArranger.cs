// Stand-in for the steel host's arrangement API: a grid of nx by ny at dx/dy spacing.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Arrangement
{
    public class RectangularArranger : Arranger
    {
        public RectangularArranger(Matrix2d placement, double dx, double dy, int nx, int ny)
        {
            Dx = dx;
            Dy = dy;
            Nx = nx;
            Ny = ny;
            Length = (nx - 1) * dx;
            Width = (ny - 1) * dy;
        }

        public double Dx { get; set; }
        public double Dy { get; set; }

        public override int Count => Nx * Ny;
    }
}
