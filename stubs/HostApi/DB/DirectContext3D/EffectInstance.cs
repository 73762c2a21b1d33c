// Stand-in for the CAD host's direct 3D drawing API: EffectInstance.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class EffectInstance : APIObject
    {
        private bool m_valid = true;

        public EffectInstance(VertexFormatBits vertexFormatBits) => VertexFormatBits = vertexFormatBits;

        public VertexFormatBits VertexFormatBits { get; }

        public bool IsValid() => m_valid;

        protected override void Dispose(bool disposing) => m_valid = false;
    }
}
