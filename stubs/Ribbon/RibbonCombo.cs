// Stand-in for the ribbon library: RibbonCombo, a drop-down list with a current item.
using System;

namespace Autodesk.Windows;

public class RibbonCombo : RibbonListButton
{
    /// <summary>True when the list shows its members under their group names.</summary>
    public bool IsGrouping { get; set; }

    public event EventHandler<EventArgs> DropDownOpened;

    public event EventHandler<EventArgs> DropDownClosed;
}
