// Stand-in for the CAD host's direct 3D drawing API: EffectInstance.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class EffectInstance : APIObject
    {
        private bool m_valid = true;

        public EffectInstance(VertexFormatBits vertexFormatBits) => VertexFormatBits = vertexFormatBits;

        public VertexFormatBits VertexFormatBits { get; }

        public bool IsValid() => m_valid;

        public Color Color { get; private set; }
        public Color AmbientColor { get; private set; }
        public Color DiffuseColor { get; private set; }
        public Color SpecularColor { get; private set; }
        public double Transparency { get; private set; }

        public void SetColor(Color color) => Color = color;

        public void SetAmbientColor(Color color) => AmbientColor = color;

        public void SetDiffuseColor(Color color) => DiffuseColor = color;

        public void SetSpecularColor(Color color) => SpecularColor = color;

        public void SetTransparency(double transparency) => Transparency = transparency;

        protected override void Dispose(bool disposing) => m_valid = false;
    }
}
