// Stand-in for the CAD host's data-model API: LightNode, an exported light.
namespace Autodesk.Revit.DB
{
    public class LightNode : ContentNode
    {
        public LightNode(string name, Visual.Asset asset, Transform transform) : base(name, asset, transform)
        {
        }
    }
}
