// Stand-in for the visual-programming host's geometry library: NurbsSurface; the stand-in makes none (its surfaces are planar regions).
namespace Autodesk.DesignScript.Geometry
{
    public abstract class NurbsSurface : Surface
    {
    }
}
