using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// A color override of link objects; a transparency outside 0..1 leaves the current one.
    /// </summary>
    public class GraphicsData
    {
        public Color overrideColor;
        public double overrideColorTransparency = -1.0;
        public Color defaultColor;
        public double defaultColorTransparency = -1.0;
    }
}
