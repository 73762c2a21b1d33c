// Stand-in for the CAD host's data-model API: the element instance of a linked model.
namespace Autodesk.Revit.DB
{
    public class RevitLinkInstance : Element
    {
        private readonly Document m_linkDocument;

        public RevitLinkInstance()
        {
        }

        public RevitLinkInstance(Document linkDocument) => m_linkDocument = linkDocument;

        /// <summary>The linked model, or null when it is not loaded.</summary>
        public Document GetLinkDocument() => m_linkDocument;
    }
}
