/*
 * A ribbon panel that adds a push button built from its data.
 */
namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IRibbonPanel : IRevitAdapter
    {
        IPushButton AddItem(IPushButtonData itemData);
    }
}
