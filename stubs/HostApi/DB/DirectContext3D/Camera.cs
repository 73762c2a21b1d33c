// Stand-in for the CAD host's direct 3D drawing API: Camera, the view's camera while a server draws.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class Camera : APIObject
    {
        public Camera()
        {
        }

        public Camera(Camera other)
        {
            EyePosition = other.EyePosition;
            ViewDirection = other.ViewDirection;
            UpDirection = other.UpDirection;
            HorizontalExtent = other.HorizontalExtent;
            VerticalExtent = other.VerticalExtent;
            HorizontalOffset = other.HorizontalOffset;
            VerticalOffset = other.VerticalOffset;
        }

        public XYZ EyePosition { get; set; } = XYZ.Zero;
        public XYZ ViewDirection { get; set; } = new XYZ(0, 0, -1);
        public XYZ UpDirection { get; set; } = XYZ.BasisY;
        public double HorizontalExtent { get; set; } = 1.0;
        public double VerticalExtent { get; set; } = 1.0;
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }
    }
}
