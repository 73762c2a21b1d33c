// Stand-in for the CAD host's direct 3D drawing API: VertexPositionNormalColored.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class VertexPositionNormalColored : APIObject
    {
        public VertexPositionNormalColored(XYZ position, XYZ normal, ColorWithTransparency color)
        {
            Position = position;
            Normal = normal;
            Color = color;
        }

        public XYZ Position { get; }

        public XYZ Normal { get; }

        public ColorWithTransparency Color { get; }

        public static int GetSizeInFloats() => 7;
    }
}
