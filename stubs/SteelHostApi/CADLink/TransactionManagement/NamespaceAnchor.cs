// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.CADLink.TransactionManagement, which part 104 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.CADLink.TransactionManagement
{
    internal static class NamespaceAnchor
    {
    }
}
