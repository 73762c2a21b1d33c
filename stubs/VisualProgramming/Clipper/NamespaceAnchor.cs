// Stand-in for the polygon clipping library (ClipperLib): a part imports its namespace but uses nothing from it.
namespace ClipperLib { internal static class NamespaceAnchor { } }
