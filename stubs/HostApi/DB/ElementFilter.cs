// Stand-in for the CAD host's data-model API: ElementFilter.
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter : APIObject
    {
        public abstract bool PassesFilter(Element element);

        public bool PassesFilter(Document document, ElementId id) => document.GetElement(id) is Element element && PassesFilter(element);
    }
}
