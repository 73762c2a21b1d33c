/*
 * Forwards draw-context calls to Revit's static DrawContext, unwrapping each adapter argument to
 * its Revit object and converting the primitive type first.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.Helpers;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IDrawContextStatic" />
[ExcludeFromCodeCoverage]
public class DrawContextStaticAdapter : IDrawContextStatic
{
    /// <inheritdoc />
    public bool IsTransparentPass() => DrawContext.IsTransparentPass();

    /// <inheritdoc />
    public void FlushBuffer(IVertexBuffer vertexBuffer, int vertexCount, IIndexBuffer indexBuffer, int indexCount,
        IVertexFormat vertexFormat, IEffectInstance effectInstance, DB.DirectContext3D.PrimitiveType primitiveType, int start,
        int primitiveCount)
    {
        // Each wrapped argument goes through Check.IsNotNull before ToRevit is called on it.
        Check.IsNotNull(vertexBuffer);
        Check.IsNotNull(indexBuffer);
        Check.IsNotNull(vertexFormat);
        Check.IsNotNull(effectInstance);
        // The wrapper's PrimitiveType is mapped to Revit's enum through EnumConverter; the counts,
        // the start and the primitive count pass through unchanged.
        DrawContext.FlushBuffer(vertexBuffer.ToRevit<VertexBuffer>(), vertexCount, indexBuffer.ToRevit<IndexBuffer>(), indexCount,
            vertexFormat.ToRevit<VertexFormat>(), effectInstance.ToRevit<EffectInstance>(),
            EnumConverter.Convert<DB.DirectContext3D.PrimitiveType, Autodesk.Revit.DB.DirectContext3D.PrimitiveType>(primitiveType),
            start, primitiveCount);
    }
}
