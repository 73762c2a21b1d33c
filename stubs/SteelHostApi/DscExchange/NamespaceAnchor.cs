// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.DscExchange (scaffold: replaced by the types part 017 uses).
namespace Autodesk.AdvanceSteel.DscExchange
{
    internal static class NamespaceAnchor
    {
    }
}
