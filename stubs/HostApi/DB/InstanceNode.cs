// Stand-in for the CAD host's data-model API: InstanceNode, an exported instance of a symbol.
namespace Autodesk.Revit.DB
{
    public class InstanceNode : GroupNode
    {
        private readonly SymbolGeometryId m_symbol;

        public InstanceNode(SymbolGeometryId symbol, Transform transform) : base(transform) => m_symbol = symbol;

        public SymbolGeometryId GetSymbolGeometryId() => m_symbol;
    }
}
