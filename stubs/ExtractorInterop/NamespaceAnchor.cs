// Stand-in for the model data service's interop library: a placeholder for the namespace RevitExtractor.Utility, which the extractor imports and uses nothing from.
namespace RevitExtractor.Utility
{
    internal static class NamespaceAnchor
    {
    }
}
