namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class ColorAdapter : RevitAdapter<Autodesk.Revit.DB.Color>, IColor
{
    /// <inheritdoc />
    public ColorAdapter(Autodesk.Revit.DB.Color instance) : base(instance)
    {
    }

    /// <inheritdoc/>
    public byte Red { get; set; }

    /// <inheritdoc/>
    public byte Green { get; set; }

    /// <inheritdoc/>
    public byte Blue { get; set; }
}
