/*
 * Builds a native 3D view orientation from three wrapped vectors and returns it wrapped in a
 * ViewOrientation3DAdapter.
 */
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Extensions;

namespace Autodesk.Revit.API.Wrappers.Factories.Impl;

/// <inheritdoc/>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class ViewOrientation3DFactory : IViewOrientation3DFactory
{
    /// <inheritdoc/>
    public IViewOrientation3D Create(IXYZ eyePosition, IXYZ upDirection, IXYZ forwardDirection)
    {
        // Each vector passes Check.IsNotNull before any vector is unwrapped.
        Check.IsNotNull(eyePosition, nameof(eyePosition));
        Check.IsNotNull(upDirection, nameof(upDirection));
        Check.IsNotNull(forwardDirection, nameof(forwardDirection));

        // The vectors are unwrapped to native XYZ values and passed in eye position, up, forward
        // order, matching this method's parameters.
        var viewOrientation3D = new Autodesk.Revit.DB.ViewOrientation3D(
            eyePosition.ToRevit<Autodesk.Revit.DB.XYZ>(),
            upDirection.ToRevit<Autodesk.Revit.DB.XYZ>(),
            forwardDirection.ToRevit<Autodesk.Revit.DB.XYZ>());

        return new ViewOrientation3DAdapter(viewOrientation3D);
    }
}
