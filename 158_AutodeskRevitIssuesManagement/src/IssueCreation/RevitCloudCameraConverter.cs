/*
 * Converts a 3D view's state into the camera record attached to an issue pushpin. The view
 * orientation supplies the up direction for both projection types. Orthographic views derive
 * target, home target, field of view and aspect ratio from the zoom corners and window size.
 * Perspective views derive them from the eye position, crop box and outline.
 */
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

public class RevitCloudCameraConverter : IRevitCloudCameraConverter
{
    private readonly IXYZFactory _xyzFactory;
    private readonly IViewHelpers _viewHelpers;

    /// <summary>
    /// Multiplied by a radian angle and divided by π to convert it to degrees.
    /// </summary>
    private const double HalfCircleDegrees = 180;

    public RevitCloudCameraConverter(IXYZFactory xyzFactory, IViewHelpers viewHelpers)
    {
        Check.IsNotNull(xyzFactory, nameof(xyzFactory));
        Check.IsNotNull(viewHelpers, nameof(viewHelpers));

        _xyzFactory = xyzFactory;
        _viewHelpers = viewHelpers;
    }

    public AccIssuePushpinCamera GetViewAsCloudCamera(IUIDocument uiDocument, IView3D view, IPicked3DReference pickedReference)
    {
        Check.IsNotNull(uiDocument, nameof(uiDocument));
        Check.IsNotNull(view, nameof(view));
        Check.IsNotNull(pickedReference, nameof(pickedReference));

        var orientation = view.GetOrientation();
        var eyePosition = orientation.EyePosition;
        var upDirection = orientation.UpDirection;
        var forwardDirection = orientation.ForwardDirection;

        IXYZ camTarget;
        IXYZ homeTarget;
        IXYZ clickPoint;
        double fieldOfView;
        double aspectRatio;
        if (view.IsPerspective is false)
        {
            var uiView = _viewHelpers.GetUiView(view, uiDocument);
            var corners = uiView.GetZoomCorners();

            // The orthographic target is the midpoint of the two zoom corners: corners (0,0,0) and
            // (6,8,0) give (3,4,0), and the home target sits one forward-direction step beyond it.
            camTarget = corners[0].Add(corners[1]).Divide(2);

            homeTarget = camTarget.Add(forwardDirection);

            // This is the corner-to-corner distance, and the stored field of view is half of it.
            // For the corners above, 10 gives 5, a length rather than an angle.
            var viewHeight = corners[0].DistanceTo(corners[1]);
            fieldOfView = viewHeight / 2;
            clickPoint = _xyzFactory.Create(pickedReference.GlobalX, pickedReference.GlobalY, pickedReference.GlobalZ);
            var windowRectangle = uiView.GetWindowRectangle();
            var windowWidth = Math.Abs(windowRectangle.Right - windowRectangle.Left);
            var windowHeight = Math.Abs(windowRectangle.Top - windowRectangle.Bottom);
            // A 1600 by 900 window gives about 1.78; a zero-height window gives an infinite or NaN
            // ratio.
            aspectRatio = (double)windowWidth / windowHeight;
        }
        else
        {
            // For perspective views the target is the eye itself. The home target lies along the
            // forward direction at a distance equal to the crop box's height, and it doubles as
            // the click point.
            camTarget = eyePosition;

            var cropBox = (view as IView)!.CropBox ?? throw new InvalidOperationException("Attempting to determine camera for view where there is no crop box");
            var sectionBoxHeight = Math.Abs(cropBox.Max.Z - cropBox.Min.Z);
            homeTarget = eyePosition.Add(forwardDirection.Multiply(sectionBoxHeight));

            var combineCenterTop = _xyzFactory.Create(
                (cropBox.Max.X + cropBox.Min.X) / 2,
                cropBox.Max.Y,
                cropBox.Max.Z);
            var combineCenterBtm = _xyzFactory.Create(
                (cropBox.Max.X + cropBox.Min.X) / 2,
                cropBox.Min.Y,
                cropBox.Max.Z);
            // The angle between the two crop-box points, taken as vectors, is converted from
            // radians to degrees, so π/4 becomes 45.
            fieldOfView = combineCenterTop.AngleTo(combineCenterBtm) * HalfCircleDegrees / Math.PI;
            clickPoint = homeTarget;

            // The aspect ratio is the outline's U span divided by its V span.
            aspectRatio = ((view as IView)!.Outline.Max.U - (view as IView)!.Outline.Min.U) /
                          ((view as IView)!.Outline.Max.V - (view as IView)!.Outline.Min.V);
        }

        return new AccIssuePushpinCamera(
            0, 0, 0,
            upDirection.X, upDirection.Y, upDirection.Z,
            camTarget.X, camTarget.Y, camTarget.Z,
            homeTarget.X, homeTarget.Y, homeTarget.Z,
            clickPoint.X, clickPoint.Y, clickPoint.Z,
            0, 0, 1,
            aspectRatio,
            view.IsPerspective is false,
            fieldOfView);
    }
}
