// Stand-in for the CAD host's data-model API: RPCNode, an exported rich photorealistic content.
namespace Autodesk.Revit.DB
{
    public class RPCNode : ContentNode
    {
        public RPCNode(string name, Visual.Asset asset, Transform transform) : base(name, asset, transform)
        {
        }
    }
}
