// Stand-in for the CAD host's data-model API: RenderNode, the base of the nodes an export context is given.
namespace Autodesk.Revit.DB
{
    public abstract class RenderNode : APIObject
    {
        public string NodeName { get; protected set; } = "";
    }
}
