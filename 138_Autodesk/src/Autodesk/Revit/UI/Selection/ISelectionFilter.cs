namespace Autodesk.Revit.UI.Selection
{
    public interface ISelectionFilter
    {
    }
}
