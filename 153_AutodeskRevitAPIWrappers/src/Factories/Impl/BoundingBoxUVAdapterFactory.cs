using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;

namespace Autodesk.Revit.API.Wrappers.Factories.Impl;

/// <summary>
///     Produces concrete instances of bounding-box UV adapters.
/// </summary>
[ExcludeFromCodeCoverage]
public class BoundingBoxUVAdapterFactory : IBoundingBoxUVAdapterFactory
{
    #region IBoundingBoxUVAdapterFactory Members

    /// <summary>
    ///     Gets a concrete instance of an <see cref="IBoundingBoxUV" /> implementation.
    /// </summary>
    /// <param name="min_u">
    ///     <see cref="IBoundingBoxUV.Min" />
    /// </param>
    /// <param name="min_v">
    ///     <see cref="IBoundingBoxUV.Min" />
    /// </param>
    /// <param name="max_u">
    ///     <see cref="IBoundingBoxUV.Max" />
    /// </param>
    /// <param name="max_v">
    ///     <see cref="IBoundingBoxUV.Max" />
    /// </param>
    public IBoundingBoxUV Create(double min_u, double min_v, double max_u, double max_v)
    {
        // Arguments go in the order min u, min v, max u, max v. Min is not checked to be below max
        // here.
        global::Autodesk.Revit.DB.BoundingBoxUV BoundingBoxUV = new(min_u, min_v, max_u, max_v);
        return new BoundingBoxUVAdapter(BoundingBoxUV);
    }

    #endregion
}
