// Stand-in for the visual-programming host's CAD-host node library: ElementSelector, which wraps a document's element by its id.
namespace Revit.Elements
{
    public static class ElementSelector
    {
        public static Element ByElementId(long elementId)
        {
            var document = RevitServices.Persistence.DocumentManager.Instance.CurrentDBDocument;
            return document?.GetElement(new Autodesk.Revit.DB.ElementId(elementId)).ToDSType(true);
        }
    }
}
