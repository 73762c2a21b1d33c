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
    public byte Red { get => Instance.Red; set => Instance.Red = value; }

    /// <inheritdoc/>
    public byte Green { get => Instance.Green; set => Instance.Green = value; }

    /// <inheritdoc/>
    public byte Blue { get => Instance.Blue; set => Instance.Blue = value; }
}
