/*
 * Wraps the Revit identity transform in an adapter; each call to Identity builds a new adapter
 * around the value read from Transform.Identity.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;

namespace Autodesk.Revit.API.Wrappers.Factories.Impl;

/// <summary>
///     Produces concrete instances of transform adapters.
/// </summary>
[ExcludeFromCodeCoverage]
public class TransformFactory : ITransformFactory
{
    #region ITransformFactory members

    public ITransform Identity()
    {
        global::Autodesk.Revit.DB.Transform transform = global::Autodesk.Revit.DB.Transform.Identity;
        return new TransformAdapter(transform);
    }

    #endregion
}
