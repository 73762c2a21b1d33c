// Stand-in for the CAD host's data-model API: Ellipse; the stand-in makes none, so it is only a kind of curve to test for.
namespace Autodesk.Revit.DB
{
    public abstract class Ellipse : Curve
    {
        public XYZ Center { get; protected set; }

        public XYZ Normal { get; protected set; }

        public double RadiusX { get; protected set; }

        public double RadiusY { get; protected set; }

        public XYZ XDirection { get; protected set; }

        public XYZ YDirection { get; protected set; }
    }
}
