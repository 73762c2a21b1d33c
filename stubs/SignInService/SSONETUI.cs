// Stand-in for the sign-in library's UI namespace (SSONETUI), which add-in dialogs import but use nothing from.
namespace SSONETUI
{
    internal static class NamespaceAnchor
    {
    }
}
