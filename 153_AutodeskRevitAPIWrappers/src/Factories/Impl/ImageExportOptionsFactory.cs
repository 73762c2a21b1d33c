using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.Factories.Impl;

/// <summary>
///     Produces concrete instances of image export options adapters.
/// </summary>
[ExcludeFromCodeCoverage]
public class ImageExportOptionsFactory : IImageExportOptionsFactory
{
    #region IImageExportOptionsFactory members

    /// <summary>
    ///     Creates a new <see cref="ImageExportOptions" /> instance.
    /// </summary>
    /// <returns>
    ///     <see cref="ImageExportOptions" />
    /// </returns>
    public IImageExportOptions Create()
    {
        // Each call wraps a fresh Revit options object holding default settings.
        return new ImageExportOptionsAdapter(new ImageExportOptions());
    }

    #endregion
}
