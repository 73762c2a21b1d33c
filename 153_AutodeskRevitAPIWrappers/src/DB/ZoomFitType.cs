namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.ZoomFitType" />
/// </summary>
public enum ZoomFitType
{
    //
    // Summary:
    //     Fit to the image size.
    FitToPage,
    //
    // Summary:
    //     Using the specific zoom factor.
    Zoom
}
