// Stand-in for the CAD host's data-model API: ElementSlowFilter.
namespace Autodesk.Revit.DB
{
    public abstract class ElementSlowFilter : ElementFilter
    {
        protected ElementSlowFilter()
        {
        }

        protected ElementSlowFilter(object proxy) => m_proxy = proxy;
    }
}
