// Stand-in for the CAD host's direct 3D drawing API: DrawContext, the pass a server draws its buffers in.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public static class DrawContext
    {
        /// <summary>One buffer a server flushed: its vertex count, format, primitive type and count.</summary>
        public readonly struct FlushedBuffer
        {
            public FlushedBuffer(int vertexCount, VertexFormatBits format, PrimitiveType primitiveType, int primitiveCount)
            {
                VertexCount = vertexCount;
                Format = format;
                PrimitiveType = primitiveType;
                PrimitiveCount = primitiveCount;
            }

            public int VertexCount { get; }
            public VertexFormatBits Format { get; }
            public PrimitiveType PrimitiveType { get; }
            public int PrimitiveCount { get; }
        }

        private static readonly System.Collections.Generic.List<FlushedBuffer> s_flushed = new System.Collections.Generic.List<FlushedBuffer>();

        /// <summary>What was flushed since the last call, and clears it (the host's stand-in prints a draw this way).</summary>
        public static System.Collections.Generic.IList<FlushedBuffer> TakeFlushedBuffers()
        {
            var flushed = s_flushed.ToArray();
            s_flushed.Clear();
            return flushed;
        }

        public static Camera GetCamera() => new Camera();

        public static Rectangle GetClipRectangle() => new Rectangle(0, 0, 0, 0);

        public static System.Collections.Generic.IList<ClipPlane> GetClipPlanes() => new System.Collections.Generic.List<ClipPlane>();

        /// <summary>No view here overrides colors: false, <paramref name="color"/> unchanged.</summary>
        public static bool GetOverrideColor(ref Color color) => false;

        public static bool GetOverrideTransparency(ref double transparency) => false;

        /// <summary>The light theme: colors stay as they are.</summary>
        public static Color ConvertColorBasedOnTheme(Color color) => color;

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
