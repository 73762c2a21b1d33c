/*
 * Exposes checked and expanded flags for a grid-tree node, both settable.
 */
namespace ResultsExplorer.GridTree;

using Autodesk.Revit.DB;

public interface IGridTreeNodeObject
{
    bool IsChecked { get; set; }
    bool IsExpanded { get; set; }
}
