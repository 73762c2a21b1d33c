// Stand-in for the steel host's modelling API: a contour cut in a plate (a rectangle of a length and width, or a circle of a radius, placed in the plate plane).
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class PlateFeatContour : Feature
    {
        public PlateFeatContour(Matrix2d placement, double length, double width)
        {
            Placement = placement;
            Length = length;
            Width = width;
        }

        public PlateFeatContour(Matrix2d placement, double radius)
        {
            Placement = placement;
            Radius = radius;
        }

        public Matrix2d Placement { get; }
        public double Length { get; }
        public double Width { get; }
        public double Radius { get; }
    }
}
