namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.ImageExportOptions" />
/// </summary>
public interface IImageExportOptions : IRevitAdapter
{
    /// <summary>
    ///     Provides (set/get) member variable FilePath value.
    /// </summary>
    string FilePath { get; set; }

    /// <summary>
    ///     Provides (set/get) member variable ExportRange value.
    /// </summary>
    ExportRange ExportRange { get; set; }

    /// <summary>
    ///     Provides (set/get) member variable ZoomType value.
    ///     Must be set to one of the following values:
    ///     - "FitToPage" - Fit to the image size.
    ///     - "Zoom" - using the specific zoom factor.
    ///     Must be set to "FitToPage" if ExportRange is VisibleRegionOfCurrentView
    /// </summary>
    ZoomFitType ZoomType { get; set; }

    /// <summary>
    ///     Provides (set/get) member variable PixelSize value.
    ///     Specifies the pixel size of the exported image. Length of longer side of image is set to
    ///     PixelSize.
    /// </summary>
    int PixelSize { get; set; }
}
