/*
 * Node of a display tree: each item carries its name, ids, and surface and space data, plus an
 * observable list of child nodes.
 */
using System.Collections.ObjectModel;

namespace Autodesk.EnergyModelGuide.Application.Models;

public class TreeViewItem
{
    #region Properties

    public string Name { get; set; }

    public long Id { get; set; }

    public string LevelId { get; set; }

    public string SurfaceType { get; set; }

    public string SpaceName { get; set; }

    public bool CanBeSelected { get; set; }

    public ObservableCollection<TreeViewItem> Children { get; set; }

    #endregion

    /// <summary>
    /// New nodes start with no children and are selectable.
    /// </summary>
    public TreeViewItem()
    {
        Children = [];
        CanBeSelected = true;
    }
}
