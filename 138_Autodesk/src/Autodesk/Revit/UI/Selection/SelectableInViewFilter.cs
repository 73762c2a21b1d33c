/*
 * Element filter whose PassesFilter result comes entirely from a SelectableInViewFilterProxy; the
 * public constructors have Module1 build that proxy from a document and view id, with or without
 * an inverted flag.
 */
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class SelectableInViewFilter : ElementSlowFilter
    {
        internal global::Autodesk.Revit.Proxy.UI.Selection.SelectableInViewFilterProxy getProxyAsSelectableInViewFilterProxy()
        {
            return getProxy() as global::Autodesk.Revit.Proxy.UI.Selection.SelectableInViewFilterProxy;
        }

        /// <summary>
        /// A proxy of another type becomes null, and PassesFilter then throws
        /// NullReferenceException.
        /// </summary>
        internal SelectableInViewFilter(object proxy) : base(proxy as global::Autodesk.Revit.Proxy.UI.Selection.SelectableInViewFilterProxy)
        {

        }
        public SelectableInViewFilter(Document document, ElementId viewId, bool inverted) : base(global::Module1.CreateSelectableInViewFilterProxy(document, viewId, inverted))
        {

        }
        public override bool PassesFilter(Element element) => getProxyAsSelectableInViewFilterProxy().PassesFilter(element);

        public SelectableInViewFilter(Document document, ElementId viewId) : base(global::Module1.CreateSelectableInViewFilterProxy(document, viewId))
        {

        }
    }
}
