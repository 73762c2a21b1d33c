// Stand-in for the CAD host's data-model API: ElementFilter.
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter : APIObject
    {
        public abstract bool PassesFilter(Element element);
    }
}
