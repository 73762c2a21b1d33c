// Stand-in for the CAD host's direct 3D drawing API: VertexPosition.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class VertexPosition : APIObject
    {
        public VertexPosition(XYZ position) => Position = position;

        public XYZ Position { get; }

        public static int GetSizeInFloats() => 3;

        internal static float[] Floats(XYZ p) => new[] { (float)p.X, (float)p.Y, (float)p.Z };

        /// <summary>The color's four bytes (red, green, blue, transparency) stored in one float.</summary>
        internal static float Packed(ColorWithTransparency c) =>
            System.BitConverter.Int32BitsToSingle((int)(c.GetRed() | c.GetGreen() << 8 | c.GetBlue() << 16 | c.GetTransparency() << 24));
    }
}
