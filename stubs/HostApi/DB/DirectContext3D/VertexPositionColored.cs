// Stand-in for the CAD host's direct 3D drawing API: VertexPositionColored.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class VertexPositionColored : APIObject
    {
        public VertexPositionColored(XYZ position, ColorWithTransparency color)
        {
            Position = position;
            Color = color;
        }

        public XYZ Position { get; }

        public ColorWithTransparency Color { get; }

        public static int GetSizeInFloats() => 4;
    }
}
