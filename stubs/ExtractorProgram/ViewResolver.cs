// Stand-in for the model extractor program's libraries: ViewResolver, the names views are shown under.
using Autodesk.Revit.DB;

namespace RVT2LMV
{
    public static class ViewResolver
    {
        /// <summary>"Kind: Name", e.g. "Section: A-A".</summary>
        public static string GetViewDisplayName(View view) => (view.ViewType == ViewType.Undefined ? view.GetType().Name : view.ViewType.ToString()) + ": " + view.Name;
    }
}
