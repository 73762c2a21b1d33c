// Stand-in for the CAD host's data-model API: DirectContext3DHandleSettings, a handle's visibility, color and transparency in a view, and its per-graphics settings.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.DirectContext3D
{
    public class DirectContext3DHandleSettings : APIObject
    {
        private readonly Dictionary<DirectContext3DGraphicsData, DirectContext3DGraphicsSettings> m_graphics = new Dictionary<DirectContext3DGraphicsData, DirectContext3DGraphicsSettings>();

        public bool Visibility { get; set; } = true;
        public Color Color { get; set; }
        public int Transparency { get; set; }

        public Color GetColor() => Color;

        public int GetTransparency() => Transparency;

        public IDictionary<DirectContext3DGraphicsData, DirectContext3DGraphicsSettings> GetAllDirectContext3DGraphicsSettings() =>
            new Dictionary<DirectContext3DGraphicsData, DirectContext3DGraphicsSettings>(m_graphics);

        public void SetDirectContext3DGraphicsSettings(DirectContext3DGraphicsData data, DirectContext3DGraphicsSettings settings) => m_graphics[data] = settings;
    }
}
