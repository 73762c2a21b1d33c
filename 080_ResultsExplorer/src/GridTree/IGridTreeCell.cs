/*
 * Lets a cell report the grid-tree row and column holding it.
 */
using Autodesk.Revit.UI;

namespace ResultsExplorer.GridTree;

using Autodesk.Revit.DB;
using System.Windows.Forms;

public interface IGridTreeCell
{
    GridTreeRow OwningGridTreeRow();
    GridTreeColumn OwningGridTreeColumn();
}
