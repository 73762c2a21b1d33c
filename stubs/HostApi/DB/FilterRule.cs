// Stand-in for the CAD host's data-model API: FilterRule, a test of one element by a parameter.
namespace Autodesk.Revit.DB
{
    public abstract class FilterRule
    {
        public abstract bool ElementPasses(Element element);
    }
}
