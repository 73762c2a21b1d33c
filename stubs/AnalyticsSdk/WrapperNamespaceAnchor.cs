// Stands in for the desktop analytics SDK: the AdpSDKCSharpWrapper namespace, imported by add-ins but nothing of it is used; one placeholder type.
namespace AdpSDKCSharpWrapper
{
    internal static class NamespaceAnchor
    {
    }
}
