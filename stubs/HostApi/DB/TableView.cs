// Stand-in for the CAD host's data-model API: TableView.
namespace Autodesk.Revit.DB
{
    public class TableView : View
    {
    }
}
