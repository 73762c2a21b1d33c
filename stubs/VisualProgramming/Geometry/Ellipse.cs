// Stand-in for the visual-programming host's geometry library: Ellipse; the stand-in's conversions make none.
namespace Autodesk.DesignScript.Geometry
{
    public abstract class Ellipse : Curve
    {
        public abstract Point CenterPoint { get; }
    }
}
