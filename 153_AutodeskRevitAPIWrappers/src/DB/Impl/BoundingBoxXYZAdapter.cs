namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IBoundingBoxXYZ" />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class BoundingBoxXYZAdapter : RevitAdapter<Autodesk.Revit.DB.BoundingBoxXYZ>, IBoundingBoxXYZ
{
    /// <inheritdoc />
    public BoundingBoxXYZAdapter(Autodesk.Revit.DB.BoundingBoxXYZ instance)
        : base(instance)
    { }

    /// <inheritdoc/>
    public ITransform Transform => new TransformAdapter(Instance.Transform);

    /// <inheritdoc/>
    public IXYZ Max => new XYZAdapter(Instance.Max);

    /// <inheritdoc/>
    public IXYZ Min => new XYZAdapter(Instance.Min);
}
