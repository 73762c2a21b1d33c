// Stand-in for the CAD host's data-model API: ViewOrientation3D.
namespace Autodesk.Revit.DB
{
    public class ViewOrientation3D : APIObject
    {
        /// <summary>
        /// The vectors are stored unchecked, while Revit rejects up and forward directions that are
        /// not perpendicular.
        /// </summary>
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection)
        {
            EyePosition = eyePosition;
            UpDirection = upDirection;
            ForwardDirection = forwardDirection;
        }

        public XYZ EyePosition { get; }

        public XYZ UpDirection { get; }

        public XYZ ForwardDirection { get; }
    }
}
