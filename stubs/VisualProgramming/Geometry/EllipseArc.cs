// Stand-in for the visual-programming host's geometry library: EllipseArc; the stand-in's conversions make none.
namespace Autodesk.DesignScript.Geometry
{
    public abstract class EllipseArc : Curve
    {
        public abstract Point CenterPoint { get; }
    }
}
