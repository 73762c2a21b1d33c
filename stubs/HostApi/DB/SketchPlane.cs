// Stand-in for the CAD host's data-model API: SketchPlane, a work plane element.
namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        private readonly Plane m_plane;

        public SketchPlane(Plane plane) => m_plane = plane;

        public Plane GetPlane() => m_plane;
    }
}
