// Stand-in for the vendor's desktop window library: the Autodesk.UI.Windows.Menus namespace, which add-ins import but use nothing from; one placeholder type.
namespace Autodesk.UI.Windows.Menus
{
    internal static class NamespaceAnchor
    {
    }
}
