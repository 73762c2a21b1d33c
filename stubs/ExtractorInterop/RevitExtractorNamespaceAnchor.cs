// Stand-in for the model data service's interop library: a placeholder for the namespace RevitExtractor, which the extractor imports and uses nothing from.
namespace RevitExtractor
{
    internal static class NamespaceAnchor
    {
    }
}
