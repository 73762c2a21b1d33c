// Stand-in for the CAD host's data-model API: FlowDirectionType, the direction of flow at a connector.
namespace Autodesk.Revit.DB
{
    public enum FlowDirectionType
    {
        Bidirectional,
        In,
        Out
    }
}
