/*
 * Box-pick styles for Selection.PickBox; no members are defined.
 */
namespace Autodesk.Revit.UI.Selection
{
    public enum PickBoxStyle
    {
    }
}
