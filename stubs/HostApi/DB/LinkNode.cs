// Stand-in for the CAD host's data-model API: LinkNode, an exported linked model.
namespace Autodesk.Revit.DB
{
    public class LinkNode : GroupNode
    {
        private readonly Document m_document;

        public LinkNode(ElementId symbolId, Document document, Transform transform) : base(transform)
        {
            SymbolId = symbolId;
            m_document = document;
        }

        public ElementId SymbolId { get; }

        public Document GetDocument() => m_document;
    }
}
