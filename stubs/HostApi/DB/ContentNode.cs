// Stand-in for the CAD host's data-model API: ContentNode, exported content with an asset: a light or an RPC.
namespace Autodesk.Revit.DB
{
    public abstract class ContentNode : RenderNode
    {
        private readonly Visual.Asset m_asset;
        private readonly Transform m_transform;

        protected ContentNode(string name, Visual.Asset asset, Transform transform)
        {
            NodeName = name;
            m_asset = asset;
            m_transform = transform;
        }

        public Visual.Asset GetAsset() => m_asset;

        public Transform GetTransform() => m_transform;
    }
}
