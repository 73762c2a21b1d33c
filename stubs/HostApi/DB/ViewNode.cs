// Stand-in for the CAD host's data-model API: ViewNode, an exported view.
namespace Autodesk.Revit.DB
{
    public class ViewNode : RenderNode
    {
        private readonly CameraInfo m_camera;

        public ViewNode(ElementId viewId, CameraInfo camera, string name)
        {
            ViewId = viewId;
            m_camera = camera;
            NodeName = name;
        }

        public ElementId ViewId { get; }

        public int LevelOfDetail { get; set; } = 8;

        public CameraInfo GetCameraInfo() => m_camera;
    }
}
