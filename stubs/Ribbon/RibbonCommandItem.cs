// Stand-in for the ribbon library: RibbonCommandItem, an item that runs a command when used.
using System.Windows.Input;

namespace Autodesk.Windows;

public class RibbonCommandItem : RibbonItem
{
    /// <summary>The command run for this item; when null the global handler is asked.</summary>
    public ICommand CommandHandler { get; set; }
}
