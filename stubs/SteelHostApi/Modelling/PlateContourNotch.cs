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

        /// <summary>A notch of the plate along the contour (in the plane of the normal, x along the direction).</summary>
        public PlateContourNotch(Plate plate, int contourIndex, Polyline3d contour, Vector3d normal, Vector3d xDirection) : this(contour, contourIndex, false)
        {
            Owner = plate;
        }

        public Polyline3d Contour { get; }
        public int ContourIndex { get; }
    }
}
