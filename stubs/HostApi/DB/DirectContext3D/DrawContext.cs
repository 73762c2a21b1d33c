// Stand-in for the CAD host's direct 3D drawing API: DrawContext, the pass a server draws its buffers in.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public static class DrawContext
    {
        /// <summary>The stand-in draws in one opaque pass.</summary>
        public static bool IsTransparentPass() => false;

        /// <summary>Checks the buffers as the host does before drawing; the stand-in has no screen to draw on.</summary>
        public static void FlushBuffer(VertexBuffer vertexBuffer, int vertexCount, IndexBuffer indexBuffer, int indexCount,
            VertexFormat vertexFormat, EffectInstance effectInstance, PrimitiveType primitiveType, int start, int primitiveCount)
        {
            if (!vertexBuffer.IsValid() || indexBuffer != null && !indexBuffer.IsValid() || !vertexFormat.IsValid() || !effectInstance.IsValid())
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "A buffer, format or effect is no longer valid.", "vertexBuffer");
            }

            s_flushed.Add(new FlushedBuffer(vertexCount, vertexFormat.VertexFormatBits, primitiveType, primitiveCount));
        }
    }
}
