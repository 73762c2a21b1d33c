// Stand-in for the host's cloud collaboration analytics: SkyscraperFacetMap, the text a facet constant is sent as.
namespace Autodesk.Revit.C4R
{
    public static class SkyscraperFacetMap
    {
        /// <summary>The facet constants are their own text here.</summary>
        public static string GetConstantString(string facetConstant) => facetConstant ?? string.Empty;
    }
}
