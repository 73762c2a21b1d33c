/*
 * Contract for asynchronously showing an order-data dialog for a given URL.
 */
namespace Autodesk.Revit.FCC.ContextualData;

public interface IContextualDataUIProvider
{
    Task ShowOrderDataDialog(string url);
}
