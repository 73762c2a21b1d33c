// Stand-in for the CAD host's internal steel API namespace (a placeholder; imported).
namespace Autodesk.Internal.Steel
{
    internal static class NamespaceAnchor
    {
    }
}
