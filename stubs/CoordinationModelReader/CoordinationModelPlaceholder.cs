// Stands in for the coordination-model reader: the CoordinationModel namespace, imported by the add-in but nothing in it is used; one placeholder type.
namespace CoordinationModel
{
    internal static class NamespaceAnchor
    {
    }
}
