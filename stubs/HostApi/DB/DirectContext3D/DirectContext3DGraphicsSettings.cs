// Stand-in for the CAD host's data-model API: DirectContext3DGraphicsSettings, the visibility and color of a group of handle graphics.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class DirectContext3DGraphicsSettings : APIObject
    {
        public bool Visibility { get; set; } = true;
        public Color Color { get; set; }
    }
}
