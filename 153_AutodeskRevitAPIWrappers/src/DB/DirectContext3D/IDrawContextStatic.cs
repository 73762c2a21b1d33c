namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D;

/// <summary>
///     This class is used to help draw 3D geometry using the IDirectContext3DServer interface.
/// </summary>
public interface IDrawContextStatic
{
    /// <summary>
    ///     Determines whether Revit is currently rendering any transparent 3D objects necessary to
    ///     generate a valid screenshot. This property should only be called in Revit's rendering pass, otherwise it will throw
    ///     an exception.
    /// </summary>
    bool IsTransparentPass();

    /// <summary>
    ///     Send a draw data-primitive through the pipeline.
    /// </summary>
    /// <param name="vertexBuffer">Buffer holding the vertices data.</param>
    /// <param name="vertexCount">Number of vertex elements in the vertex buffer.</param>
    /// <param name="indexBuffer">
    ///     Buffer holding the indices of the vertices building the primitives to be rendered. Must be
    ///     null for PrimitiveType.LineList and PrimitiveType.TriangleList unless the size of the buffer matches
    ///     exactly the indices needed and each element appears once in the buffer (i = [0, ..., n-1]).
    /// </param>
    /// <param name="indexCount">Number of indices in index buffer array. Must match vertex count when not indexed.</param>
    /// <param name="vertexFormat">The format of the vertex buffer.</param>
    /// <param name="effectInstance">The effects for this drawing. Valid effects for DirectContext3D are 'SimpleColor' for color
    /// drawing and 'SimpleLighting' for adding lighting to the colors.</param>
    /// <param name="primitiveType">The type of shape to be rendered. Currently, point primitives and triangle primitives
    /// are supported.</param>
    /// <param name="start">Initial offset into the index buffer.</param>
    /// <param name="primitiveCount">The number of primitives to generate.</param>
    void FlushBuffer(
        IVertexBuffer vertexBuffer,
        int vertexCount,
        IIndexBuffer indexBuffer,
        int indexCount,
        IVertexFormat vertexFormat,
        IEffectInstance effectInstance,
        PrimitiveType primitiveType,
        int start,
        int primitiveCount);
}
