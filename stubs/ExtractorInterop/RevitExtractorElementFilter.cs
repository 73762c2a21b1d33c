// Stand-in for the model data service's interop library: RevitExtractorElementFilter, the elements an extraction exports.
using Autodesk.Revit.DB;

namespace RevitExtractor.Interop
{
    public static class RevitExtractorElementFilter
    {
        /// <summary>Model elements with a category other than views.</summary>
        public static ElementFilter FilterForElementsExcludingCategories { get; } = new ExportedElementFilter();

        private class ExportedElementFilter : ElementFilter
        {
            public override bool PassesFilter(Element element) =>
                element.Category != null && element.Category.Id.Value != (long)BuiltInCategory.OST_Views && !(element is View);
        }
    }
}
