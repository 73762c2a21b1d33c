using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IViewOrientation3D" />
[ExcludeFromCodeCoverage]
public class ViewOrientation3DAdapter(ViewOrientation3D instance) : RevitAdapter<ViewOrientation3D>(instance), IViewOrientation3D
{
    /// <inheritdoc />
    public IXYZ EyePosition => new XYZAdapter(Instance.EyePosition);

    /// <inheritdoc />
    public IXYZ ForwardDirection => new XYZAdapter(Instance.ForwardDirection);

    /// <inheritdoc />
    public IXYZ UpDirection => new XYZAdapter(Instance.UpDirection);
}
