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

        /// <summary>Places an instance of the link type at the origin (needs an open transaction).</summary>
        public static RevitLinkInstance Create(Document document, ElementId linkTypeId)
        {
            RevitLinkInstance instance = document.CreateElement(new RevitLinkInstance());
            instance.TypeId = linkTypeId;
            instance.Location = new LocationPoint(XYZ.Zero);
            return instance;
        }

        /// <summary>Where the instance places the linked model: a move to its location point.</summary>
        public Transform GetTransform() => Transform.CreateTranslation((Location as LocationPoint)?.Point ?? XYZ.Zero);

        public Transform GetTotalTransform() => GetTransform();
    }
}
