// Stands in for the association engine library: the LightboxCore.Utilities namespace, imported by the add-ins but nothing of it is used; one placeholder type.
namespace LightboxCore.Utilities
{
    internal static class NamespaceAnchor
    {
    }
}
