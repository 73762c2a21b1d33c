// Stand-in for the CAD host's direct 3D drawing API: VertexBuffer.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class VertexBuffer : Buffer<float>
    {
        public VertexBuffer(int sizeInFloats) : base(sizeInFloats)
        {
        }

        public VertexStreamPosition GetVertexStreamPosition() => new VertexStreamPosition(this);

        public VertexStreamPositionColored GetVertexStreamPositionColored() => new VertexStreamPositionColored(this);

        public VertexStreamPositionNormalColored GetVertexStreamPositionNormalColored() => new VertexStreamPositionNormalColored(this);
    }
}
