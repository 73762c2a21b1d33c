/*
 * Exposes Revit ImageExportOptions through IImageExportOptions. Every getter and setter goes
 * straight to the wrapped instance, so changes made here are seen by whoever holds that instance.
 */
using System.Diagnostics.CodeAnalysis;

using Autodesk.Revit.API.Wrappers.Helpers;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public sealed class ImageExportOptionsAdapter : RevitAdapter<ImageExportOptions>, IImageExportOptions
{
    public ImageExportOptionsAdapter(ImageExportOptions instance) : base(instance) { }

    public string FilePath
    {
        get => Instance.FilePath;
        set => Instance.FilePath = value;
    }

    public ExportRange ExportRange
    {
        // Both enum properties are converted with To in each direction, between the Revit enums
        // and the wrapper's own enums of the same names.
        get => Instance.ExportRange.To<DB.ExportRange>();
        set => Instance.ExportRange = value.To<Autodesk.Revit.DB.ExportRange>();
    }

    public ZoomFitType ZoomType
    {
        get => Instance.ZoomType.To<DB.ZoomFitType>();
        set => Instance.ZoomType = value.To<Autodesk.Revit.DB.ZoomFitType>();
    }

    public int PixelSize
    {
        get => Instance.PixelSize;
        set => Instance.PixelSize = value;
    }
}
