// Stand-in for the steel host's modelling API: a notch of a plate along a contour.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class PlateContourNotch : Feature
    {
        public PlateContourNotch(Polyline3d contour, int contourIndex, bool reserved)
        {
            Contour = contour;
            ContourIndex = contourIndex;
        }

        public Polyline3d Contour { get; }
        public int ContourIndex { get; }
    }
}
